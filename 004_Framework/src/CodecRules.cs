/*
 * Holds enable flags for a set of audio codecs (iSAC, iSAC super-wideband, G.722, G.729, G.711
 * A-law and mu-law) and comfort noise. A new instance starts with everything on and G.729 fully
 * enabled. Merge overwrites every flag from another instance. ToDictionary turns the flags into
 * "0"/"1" strings, plus the numeric G.729 level, under keys taken from a SettingsNameMap. ToString
 * builds a one-line summary prefixed with the log tag.
 */
using System.Text;
using System.Xml.Serialization;
using Galdevia.UCA.Logger;
using System.Windows;
using Galdevia.UCA.CommonUtilities;
using System.Windows.Threading;






using System.Windows.Controls;



using System.Media;

using System.Timers;


namespace Framework
{
    public class CodecRules
    {
        private const string LOGTAG = "CodecRules: ";
        private bool chkEnableISAC;
        private bool chkISACSWBSupport;
        private bool chkEnableG722;
        private bool chkEnableCN;
        private bool chkEnableG711Alaw;
        private bool chkEnableG711mulaw;

        private G729TYPE chkEnableG729;

        /// <summary>
        /// String defaults in the same encoding ToDictionary writes: "1" means enabled, and the
        /// G.729 values match the enum numbers, so "2" is FullyEnabled and "1" is PartlyEnabled.
        /// </summary>
        public static string enableComforNoiseDefault = "1";
        public static string codecISACDefault = "1";
        public static string codecISACSWDefault = "1";
        public static string codecG722Default = "1";
        public static string codecG729FullyDefault = "2";
        public static string codecG729PartlyDefault = "1";
        public static string codecG711Default="1";


        /// <summary>
        /// The numeric values are what ToDictionary stores, so renumbering members changes the
        /// persisted strings.
        /// </summary>
        public enum G729TYPE
        {
            G729Disabled = 0,
            G729PartlyEnabled = 1,
            G729FullyEnabled = 2,
            
        }
        /// <summary>
        /// Every codec starts enabled, matching the static "1" defaults, and G.729 starts fully
        /// enabled, matching codecG729FullyDefault "2".
        /// </summary>
        public CodecRules() {
            chkEnableISAC = true;
            chkISACSWBSupport = true;
            chkEnableG722 = true;
            chkEnableCN = true;
            chkEnableG711Alaw = true;
            chkEnableG711mulaw = true;
            chkEnableG729 = G729TYPE.G729FullyEnabled;            
        }

        public bool ChkEnableISAC
        {
            get { return chkEnableISAC; }
            set { chkEnableISAC = value; }
        }

        public bool ChkISACSWBSupport
        {
            get { return chkISACSWBSupport; }
            set { chkISACSWBSupport = value; }
        }

        public bool ChkEnableG722
        {
            get { return chkEnableG722; }
            set { chkEnableG722 = value; }
        }

        public G729TYPE ChkEnableG729
        {
            get { return chkEnableG729; }
            set { chkEnableG729 = value; }
        }

        public bool ChkEnableG711Alaw
        {
            get { return chkEnableG711Alaw; }
            set { chkEnableG711Alaw = value; }
        }

        public bool ChkEnableG711mulaw
        {
            get { return chkEnableG711mulaw; }
            set { chkEnableG711mulaw = value; }
        }

        public bool ChkEnableCN
        {
            get { return chkEnableCN; }
            set { chkEnableCN = value; }
        }

        /// <summary>
        /// Replaces all seven flags with those of updatedRules; nothing is combined or kept from
        /// this instance. A null argument throws NullReferenceException on the first read. A new
        /// flag must be copied here and also added to ToDictionary and ToString.
        /// </summary>
        public void Merge(CodecRules updatedRules)
        {
            chkEnableISAC = updatedRules.ChkEnableISAC;
            chkISACSWBSupport = updatedRules.ChkISACSWBSupport;
            chkEnableG722 = updatedRules.ChkEnableG722;
            chkEnableG729 = updatedRules.ChkEnableG729;
            chkEnableCN = updatedRules.ChkEnableCN;
            chkEnableG711Alaw = updatedRules.ChkEnableG711Alaw;
            chkEnableG711mulaw = updatedRules.ChkEnableG711mulaw;

        }
        
        /// <summary>
        /// Each bool becomes "1" or "0", and G.729 becomes its enum number, e.g. G729PartlyEnabled
        /// gives "1". Keys come entirely from settingsNameMap, so the map decides the setting
        /// names.
        /// </summary>
        public StringStringDictionary ToDictionary(SettingsNameMap settingsNameMap)
        {            
            return new StringStringDictionary {
                {settingsNameMap.ChkEnableISAC,   ChkEnableISAC ? "1" : "0"},
                {settingsNameMap.ChkISACSWBSupport,   ChkISACSWBSupport ? "1" : "0"},
                {settingsNameMap.ChkEnableG722,    ChkEnableG722 ? "1" : "0"},
                {settingsNameMap.ChkEnableG729,         ((int)ChkEnableG729).ToString()},
                {settingsNameMap.ChkEnableCN,         ChkEnableCN ? "1" : "0"},
                {settingsNameMap.ChkEnableG711Alaw,         ChkEnableG711Alaw ? "1" : "0"},
                {settingsNameMap.ChkEnableG711mulaw,         ChkEnableG711mulaw ? "1" : "0"},
               
            };
        }

        /// <summary>
        /// G.729 prints its enum name, e.g. "G729FullyEnabled", while bools print "True"/"False".
        /// Because LOGTAG ends in a space, the first item follows a double space.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder(LOGTAG);
            sb.Append(" Enable iSAC: " + ChkEnableISAC.ToString());
            sb.Append("; Super-wideband support: " + ChkISACSWBSupport.ToString());
            sb.Append("; Enable G.722: " + ChkEnableG722.ToString());
            sb.Append("; Enable G.729: " + ChkEnableG729.ToString());
            sb.Append("; Enable G711Alaw: " + ChkEnableG711Alaw.ToString());
            sb.Append("; Enable G711mulaw: " + ChkEnableG711mulaw.ToString());
            sb.Append("; Enable Comfort Noise: " + ChkEnableCN.ToString());

            return sb.ToString();
        }
    }
}
