using System.Linq;
using Framework;

namespace RestProvider
{
    public class RestProviderFactory : IProviderFactory
    {
        private ILanguageManager myLanguageManager;
        private IConfigurationDataManager myConfigurationDataManager;
        private PreferredDeviceManager myPreferredDeviceManager;
        private IConversationManager myConversationManager;
        private IBootstrapper myBootstrapper;
        private IPopupManager myPopupManager;
        private IUserOptionsPaneManager myUserOptionPaneManager ;

        /// <summary>
        /// Constructor - takes a bootstrapper which provides access to the Core system managers
        /// </summary>
        public RestProviderFactory(IBootstrapper myBootstrapper)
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
        /// Create an instance of the RestProvider passing in the references to
        /// the necessary manager classes
        /// </summary>
        /// <returns>An instance of the RestProvider</returns>
        public IProvider CreateProvider()
        {
            return new RestProvider(myLanguageManager, myConfigurationDataManager, myConversationManager,myPreferredDeviceManager, myPopupManager , myUserOptionPaneManager);
        }

        /// <summary>
        /// Return the provider type for this provider
        /// </summary>
        /// <returns>This provider type</returns>
        public ProviderType GetProviderType()
        {
            
            return ProviderType.GetProviderType("rest"); 
        }
    }
}
