using Framework;

namespace IPORestProvider
{
    public class IPORestProviderFactory : IProviderFactory
    {
        private ILanguageManager myLanguageManager;
        private IConfigurationDataManager myConfigurationDataManager;
        private PreferredDeviceManager myPreferredDeviceManager;
        private IConversationManager myConversationManager;
        private IBootstrapper myBootstrapper;
        private IPopupManager myPopupManager;
        private IUserOptionsPaneManager myUserOptionPaneManager;

        /// <summary>
        /// Constructor - takes a bootstrapper which provides access to the Core system managers
        /// </summary>
        public IPORestProviderFactory(IBootstrapper myBootstrapper)
        {
            this.myBootstrapper = myBootstrapper;
        }

        /// <summary>
        /// Initialise this provider by obtaining all the manager references from the bootstrapper
        /// </summary>
        public void Initialize()
        {
            myLanguageManager = myBootstrapper.LanguageManager;
            myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;
            myPreferredDeviceManager = myBootstrapper.PreferredDeviceManager;
            myConversationManager = myBootstrapper.ConversationManager;
            myPopupManager = myBootstrapper.PopupManager;
            myUserOptionPaneManager = myBootstrapper.UserOptionsPaneManager;
        }

        /// <summary>
        /// Create an instance of the IPORestProvider passing in the references to
        /// the necessary manager classes
        /// </summary>
        /// <returns>An instance of the IPORestProvider</returns>
        public IProvider CreateProvider()
        {
            return new IPORestProvider(myLanguageManager, myConfigurationDataManager, myConversationManager, myPreferredDeviceManager, myPopupManager, myUserOptionPaneManager);
        }

        /// <summary>
        /// Return the provider type for this provider
        /// </summary>
        /// <returns>This provider type</returns>
        public ProviderType GetProviderType()
        {
            return ProviderType.GetProviderType("iporest");
        }
    }
}
