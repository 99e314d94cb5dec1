/*
 * Holds SIP, dial plan, port, QoS, video and codec settings as strings. They start at built-in
 * defaults and are overwritten from configurator.xml when EngineConfigured runs. EngineConfigured
 * also copies dialingRules.xml from the engine directory into the user data directory. The
 * properties expose the stored strings as read. GetDiallingRules and GetCodecRules convert them
 * into rule objects, so those objects reflect file values only when called after a successful
 * EngineConfigured. Otherwise they reflect the defaults.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Resources;
using System.Windows;
using System.Diagnostics;

using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace Framework
{
    /*
     * Getter and Setters for settings that are exposd from different 
     * sources
     */
    public sealed class XMLHelper
    {
        private const string LOGTAG = "XMLHelper: ";
        /// <summary>
        /// Codec fields start equal to the CodecRules default constants. GetCodecRules therefore
        /// treats an unconfigured codec as enabled: G729 maps to fully enabled and comfort noise to
        /// enabled.
        /// </summary>
        private string codecISAC = Framework.CodecRules.codecISACDefault;
        private string codecISACSW = Framework.CodecRules.codecISACSWDefault;
        private string codecG722 = Framework.CodecRules.codecG722Default;
        private string codecG729 = Framework.CodecRules.codecG729FullyDefault;
        private string enableComfortNoise = Framework.CodecRules.enableComforNoiseDefault;
        /// <summary>
        /// Stays true until one full pass over configurator.xml completes. While it is true, every
        /// EngineConfigured call retries the read and the dialingRules.xml copy.
        /// </summary>
        private bool readOneXRegistry = true ;
        /// <summary>
        /// Changed only through the OneXConfigured setter. Once true, EngineConfigured skips
        /// reading entirely.
        /// </summary>
        private bool oneXConfigured = false;            
        private string sipProxyServerList = String.Empty;
        private string sipControllerList = String.Empty;
        private string sipDomain = String.Empty;        
        /// <summary>
        /// Dial plan and network defaults, used for any element that configurator.xml does not
        /// supply.
        /// </summary>
        private string dialPlanOutsideLineAccessCode = "";
        private string dialPlanCountryCode="1";
        private string dialPlanAreaCode="1613";
        private string dialPlanPBXPrefix="595";
        private string dialPlanLongDistanceAccessCode="1";
        private string dialPlanInternationalAccessCode="011";
        private string dialPlanExtensionLengthList="11";
        private string dialPlanNationalPhoneNumbLengthList="10";
        private string userEnableDialingRules="1";
        private string dialPlanLocalCallPrefix = "1613";
        private string userOverridePorts="0";
        private string userOverridePortLow="1024";
        private string userOverridePortRange="64511";
        private string dscpForAudio="46";
        private string layer2PriorityForAudio = "6";
        private string userEnableVideo = "1";
        private string enableH264 = "1";
        private string enableH2631998 = "1";
        private string enableH263 = "1";
        private string userSessionMaxBitRate = String.Empty;
        private string videoAutoStart = "1";

        public bool OneXConfigured
        {
            // Write-only. Setting true stops later EngineConfigured calls from reading
            // configuration.
            set
            {
                CommonServiceLocator.ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Setting OneXConfigured registry key to " + value.ToString());

                this.oneXConfigured = value;
            }
        }
        public XMLHelper()
        {
        }
        private static Object syncRoot = new Object();
        /// <summary>
        /// Reads configuration only when a full read has not yet completed and the configured flag
        /// is false. Each stage catches and logs its own exceptions, so a failed XML read still
        /// lets the rules copy run. A failure leaves readOneXRegistry true for a retry on the next
        /// call.
        /// </summary>
        public bool EngineConfigured(string oneXEngineDirectory, string oneXDataPath)
        {
                     
            if (readOneXRegistry && !oneXConfigured)
            {
					ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Initializing XMLHelper.");

                    try
                    {
                            if (!oneXConfigured)
                            {        
								try
								{
									CommonServiceLocator.ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Reading configuration from configurator.xml");

									// A missing or malformed file throws inside this try. The
									// exception is logged, and every field keeps whatever value it
									// had before the failing read.
									using (XmlTextReader myXmlReader = new XmlTextReader(oneXEngineDirectory + "\\configurator.xml"))
									{
										// The reader only moves forward, so the elements must
										// appear in the file in exactly this order. If one element
										// is absent, ReadToFollowing runs to the end of the
										// document, and that element and every element read after
										// it keep their defaults.
										if (myXmlReader.ReadToFollowing("SipProxyServerList"))
										{
											// ReadElementContentAsString leaves the reader after
											// the end tag, so the next search continues from
											// there. Surrounding whitespace is trimmed from each
											// value.
											sipProxyServerList = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("SipControllerList"))
										{
											sipControllerList = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("SipDomain"))
										{
											sipDomain = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("DialPlanOutsideLineAccessCode"))
										{
											dialPlanOutsideLineAccessCode = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("DialPlanCountryCode"))
										{
											dialPlanCountryCode = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("DialPlanAreaCode"))
										{
											dialPlanAreaCode = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("DialPlanPBXPrefix"))
										{
											dialPlanPBXPrefix = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("DialPlanLongDistanceAccessCode"))
										{
											dialPlanLongDistanceAccessCode = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("DialPlanInternationalAccessCode"))
										{
											dialPlanInternationalAccessCode = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("DialPlanExtensionLengthList"))
										{
											dialPlanExtensionLengthList = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("DialPlanNationalPhoneNumbLengthList"))
										{
											dialPlanNationalPhoneNumbLengthList = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("UserEnableDialingRules"))
										{
											userEnableDialingRules = myXmlReader.ReadElementContentAsString().Trim();
										}

										if (myXmlReader.ReadToFollowing("DialPlanLocalCallPrefix"))
										{
											dialPlanLocalCallPrefix = myXmlReader.ReadElementContentAsString().Trim();
										}

										if (myXmlReader.ReadToFollowing("UserOverridePorts"))
										{
											userOverridePorts = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("UserOverridePortLow"))
										{
											userOverridePortLow = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("UserOverridePortRange"))
										{
											userOverridePortRange = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("DscpForAudio"))
										{
											dscpForAudio = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("Layer2PriorityForAudio"))
										{
											layer2PriorityForAudio = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("CodecISAC"))
										{
											codecISAC = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("CodecISACSW"))
										{
											codecISACSW = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("CodecG722"))
										{
											codecG722 = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("CodecG729"))
										{
											codecG729 = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("EnableComfortNoise"))
										{
											enableComfortNoise = myXmlReader.ReadElementContentAsString().Trim();						
										}
										if (myXmlReader.ReadToFollowing("UserEnableVideo"))
										{
											userEnableVideo = myXmlReader.ReadElementContentAsString().Trim();
										}

										if (myXmlReader.ReadToFollowing("VideoAutoStart"))
										{
											videoAutoStart = myXmlReader.ReadElementContentAsString().Trim();
										}

										if (myXmlReader.ReadToFollowing("EnableH264"))
										{
											enableH264 = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("EnableH2631998"))
										{
											enableH2631998 = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("EnableH263"))
										{
											enableH263 = myXmlReader.ReadElementContentAsString().Trim();
										}
										if (myXmlReader.ReadToFollowing("UserSessionMaxBitRate"))
										{
											userSessionMaxBitRate = myXmlReader.ReadElementContentAsString().Trim();
										}											

										// Dont set this back to false here - calling GetDiallingRules (expected immediately) will issue with this set to false.
										readOneXRegistry = false;                                    

										myXmlReader.Close();
									}
								}
								catch (OutOfMemoryException) {
									throw;
								} catch (Exception e)
								{
									CommonServiceLocator.ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Failed to read configurator.xml: " + e.Message);
								}

								// copy dialingRules.xml
								try
								{
									// The user copy lives in oneXDataPath and is overwritten on
									// every attempt, since File.Copy is called with overwrite set
									// to true.
									string dialingRulesUserCopyPath = oneXDataPath + "\\dialingRules.xml";
									string dialingRulesSourcePath = oneXEngineDirectory + "\\dialingRules.xml";

									// If the engine directory has no dialingRules.xml, nothing is
									// copied and nothing is logged.
									if (File.Exists(dialingRulesSourcePath))
									{
										// Make sure the path to copy to is real
										if (!Directory.Exists(oneXDataPath))
										{
											Directory.CreateDirectory(oneXDataPath);
										}

										// Rules are present - make sure there is a local copy
										File.Copy(dialingRulesSourcePath, dialingRulesUserCopyPath, true);
									}
								}
								catch (OutOfMemoryException) {
									throw;
								} catch (Exception e)
								{
									CommonServiceLocator.ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Failed to setup dialingRules.xml: " + e.Message);
								}
                            }
					}
					catch (OutOfMemoryException) {
						throw;
					} catch (Exception e)
					{
						CommonServiceLocator.ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Failed to read OneXConfigured from registry: " + e.Message);
					}						
            }

            // Returns only the flag set through the property. Reading the file never changes it,
            // so a successful read alone still returns false.
            return oneXConfigured;
        }

        /// <summary>
        /// The SIP lists and domain default to empty strings when configurator.xml does not provide
        /// them.
        /// </summary>
        public string SipProxyServerList
        {
            get
            {
                return sipProxyServerList;
            }
        }
        
        public string SipControllerList
        {
            get
            {
                return sipControllerList;
            }
        }
        
        public string SipDomain
        {
            get
            {
                return sipDomain;
            }
        }

        
        public string DialPlanOutsideLineAccessCode
        {
            get
            {
                return dialPlanOutsideLineAccessCode;
            }
        }

        public string DialPlanCountryCode
        {
            get
            {
                return dialPlanCountryCode;
            }
        }

        public string DialPlanAreaCode
        {
            get
            {
                return dialPlanAreaCode;
            }
        }

        public string DialPlanPBXPrefix
        {
            get
            {
                return dialPlanPBXPrefix;
            }
        }

        public string DialPlanLongDistanceAccessCode
        {
            get
            {
                return dialPlanLongDistanceAccessCode;
            }
        }

        public string DialPlanInternationalAccessCode
        {
            get
            {
                return dialPlanInternationalAccessCode;
            }
        }

        public string DialPlanExtensionLengthList
        {
            get
            {
                return dialPlanExtensionLengthList;
            }
        }

        public string DialPlanNationalPhoneNumbLengthList
        {
            get
            {
                return dialPlanNationalPhoneNumbLengthList;
            }
        }
        
        public string UserEnableDialingRules
        {
            get
            {
                return userEnableDialingRules;
            }
        }

        public string DialPlanLocalCallPrefix
        {
            get
            {
                return dialPlanLocalCallPrefix;
            }
        }

        public string UserOverridePorts
        {
            get
            {
                return userOverridePorts;
            }
        }

        public string UserOverridePortLow
        {
            get
            {
                return userOverridePortLow;
            }
        }

        public string UserOverridePortRange
        {
            get
            {
                return userOverridePortRange;
            }
        }

        public string DscpForAudio
        {
            get
            {
                return dscpForAudio;
            }
        }

        public string Layer2PriorityForAudio
        {
            get
            {
                return layer2PriorityForAudio;
            }
        }

        public string CodecISAC
        {
            get
            {
                return codecISAC;
            }
        }

        public string UserEnableVideo
        {
            get
            {
                return userEnableVideo;
            }
        }

        public string EnableH264
        {
            get
            {
                return enableH264;
            }
        }

        public string UserSessionMaxBitRate
        {
            get
            {
                return userSessionMaxBitRate;
            }
        }
        
        public string EnableH2631998
        {
            get
            {
                return enableH2631998;
            }
        }
        public string EnableH263
        {
            get
            {
                return enableH263;
            }
        }

        public string VideoAutoStart
        {
            get
            {
                return videoAutoStart;
            }
        }

        public string CodecISACSW
        {
            get
            {
                return codecISACSW;
            }
        }

        public string CodecG722
        {
            get
            {
                return codecG722;
            }
        }

        public string CodecG729
        {
            get
            {
                return codecG729;
            }
        }

        public string EnableComfortNoise
        {
            get
            {
                return enableComfortNoise;
            }
        }

        /// <summary>
        /// Copies the current dial plan strings into a new DiallingRules without validating them.
        /// Note that the PBX prefix becomes ExchangeCode.
        /// </summary>
        public DiallingRules GetDiallingRules()
        {
            DiallingRules diallingRules = new DiallingRules(null);
            diallingRules.OutsideLinePrefix =  dialPlanOutsideLineAccessCode;
            diallingRules.AreaCode = dialPlanAreaCode;
            diallingRules.CountryCode = dialPlanCountryCode;
            diallingRules.ExchangeCode = dialPlanPBXPrefix;
            diallingRules.InternationalPrefix = dialPlanInternationalAccessCode;
            diallingRules.LongDistancePrefix = dialPlanLongDistanceAccessCode;
            diallingRules.ExtensionLengths = dialPlanExtensionLengthList;
            diallingRules.NationalLengths = dialPlanNationalPhoneNumbLengthList;
            diallingRules.LocalCallPrefix = dialPlanLocalCallPrefix;
            diallingRules.UserEnableDialingRules = userEnableDialingRules;

            return diallingRules;
        }

        /// <summary>
        /// Derives codec switches by comparing stored strings with CodecRules constants. Only an
        /// exact match enables a codec, so any other value, including an empty string, disables it.
        /// </summary>
        public CodecRules GetCodecRules()
        {
            CodecRules codecRules = new CodecRules();
            
            // CN
            codecRules.ChkEnableCN = (EnableComfortNoise == CodecRules.enableComforNoiseDefault) ? true : false;
            // Both G711 variants are always enabled, whatever configurator.xml contains.
            codecRules.ChkEnableG711Alaw = true;
            codecRules.ChkEnableG711mulaw = true;

            codecRules.ChkEnableG722 = (CodecG722 == CodecRules.codecG722Default) ? true : false;
            // Three-way choice for G729. A value equal to the fully-enabled constant gives
            // G729FullyEnabled, one equal to the partly-enabled constant gives G729PartlyEnabled,
            // and anything else gives G729Disabled.
            if (CodecG729 == CodecRules.codecG729FullyDefault)
            {
                codecRules.ChkEnableG729 = CodecRules.G729TYPE.G729FullyEnabled;
            }
            else if (CodecG729 == CodecRules.codecG729PartlyDefault)
            {
                codecRules.ChkEnableG729 = CodecRules.G729TYPE.G729PartlyEnabled;
            }
            else
            {
                codecRules.ChkEnableG729 = CodecRules.G729TYPE.G729Disabled;
            }

            // ISAC and its wideband support are enabled independently, each by an exact match with
            // its own default constant.
            codecRules.ChkEnableISAC = (CodecISAC == CodecRules.codecISACDefault) ? true : false;
            codecRules.ChkISACSWBSupport = (CodecISACSW == CodecRules.codecISACSWDefault) ? true : false;
            
            return codecRules;
        }
    }
}
