/*
 * Holds a working copy of the active provider's codec rules for the settings view to edit, and
 * writes the copy back to the provider on save. Every codec property reads and writes that copy,
 * and each setter marks the page modified through Changed. UndoChanges rebuilds the copy from the
 * provider's current rules and clears the flag, and the constructor calls it to load the first
 * values. SaveChanges sends only when something changed, and it keeps the flag set when the
 * provider refuses, so a later save tries again.
 */
namespace Framework
{
    /// <summary>
    /// View-model of the Advanced settings page (CS1000, debug mode): the audio codecs of the computer mode.
    /// </summary>
    public class AdvancedSetting : SettingBase
    {
        #region Private Members

        private const string LOGTAG = "AdvancedSetting: ";

        /// <summary>
        /// The active provider is read from this manager on every save and undo rather than kept,
        /// so a provider switch takes effect on the next call.
        /// </summary>
        private PreferredDeviceManager myPreferredDeviceManager;

        /// <summary>
        /// Set by every codec setter; cleared by UndoChanges and by a save the provider accepts.
        /// </summary>
        private bool modified;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for the Advanced setting page
        /// </summary>
        public AdvancedSetting(ILanguageManager languageManager, PreferredDeviceManager preferredDeviceManager)
            : base(languageManager, "String_AdvancedSetting")
        {
            myPreferredDeviceManager = preferredDeviceManager;
            // Fills Codecs. Without this call every property getter would dereference a null
            // Codecs.
            UndoChanges();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the codec settings of this page
        /// </summary>
        public CodecRules Codecs { get; private set; }

        public bool EnableISAC
        {
            get { return Codecs.ChkEnableISAC; }
            // Setters only change the local copy; nothing reaches the provider until SaveChanges.
            set { Codecs.ChkEnableISAC = value; Changed("EnableISAC"); }
        }

        public bool ISACSWBSupport
        {
            get { return Codecs.ChkISACSWBSupport; }
            set { Codecs.ChkISACSWBSupport = value; Changed("ISACSWBSupport"); }
        }

        public bool EnableG722
        {
            get { return Codecs.ChkEnableG722; }
            set { Codecs.ChkEnableG722 = value; Changed("EnableG722"); }
        }

        /// <summary>
        /// Gets the G.729 choices
        /// </summary>
        public CodecRules.G729TYPE[] G729Types
        {
            // Built from the enum on each read, so the view's choice list always matches the
            // members G729TYPE declares.
            get { return (CodecRules.G729TYPE[])System.Enum.GetValues(typeof(CodecRules.G729TYPE)); }
        }

        public CodecRules.G729TYPE EnableG729
        {
            get { return Codecs.ChkEnableG729; }
            set { Codecs.ChkEnableG729 = value; Changed("EnableG729"); }
        }

        public bool EnableG711Alaw
        {
            get { return Codecs.ChkEnableG711Alaw; }
            set { Codecs.ChkEnableG711Alaw = value; Changed("EnableG711Alaw"); }
        }

        public bool EnableG711mulaw
        {
            get { return Codecs.ChkEnableG711mulaw; }
            set { Codecs.ChkEnableG711mulaw = value; Changed("EnableG711mulaw"); }
        }

        public bool EnableCN
        {
            get { return Codecs.ChkEnableCN; }
            set { Codecs.ChkEnableCN = value; Changed("EnableCN"); }
        }

        #endregion

        #region ISetting

        public override bool SaveChanges()
        {
            IProvider provider = myPreferredDeviceManager.ActiveProvider;
            // With no change, or with no active provider, the save counts as succeeded and nothing
            // is sent.
            if (!modified || provider == null)
            {
                return true;
            }

            Log(LOGTAG, "SaveChanges: " + Codecs);
            // A false result leaves modified true, so the page stays dirty and the method reports
            // failure.
            modified = !provider.SetAdvancedSettings(this);
            return !modified;
        }

        public override void UndoChanges()
        {
            // Edits are dropped by starting again from a new CodecRules; the provider's rules,
            // when there are any, are merged on top of it.
            Codecs = new CodecRules();
            IProvider provider = myPreferredDeviceManager.ActiveProvider;
            if (provider != null && provider.GetCodecRules() != null)
            {
                Codecs.Merge(provider.GetCodecRules());
            }
            modified = false;
            // An empty property name tells the binding that every property changed, so the view
            // rereads all codec values.
            OnPropertyChanged(string.Empty);
        }

        protected override object CreateView()
        {
            return new AdvancedSettingView(this);
        }

        #endregion

        #region Private Methods

        private void Changed(string propertyName)
        {
            modified = true;
            OnPropertyChanged(propertyName);
        }

        #endregion
    }
}
