using System.Diagnostics;
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;

namespace LyncAddin
{
    /// <summary>
    /// Fills the incoming call toast for the Lync client at hand: the client-specific subclass sets the toast's texts,
    /// images and presence from the managers held here.
    /// </summary>
    public abstract class IncomingToastHandler : IIncomingToastHandler
    {
        private const string LOGTAG = "IncomingToastHandler: ";

        #region Fields

        protected IBootstrapper myBootstrapper;
        protected ILanguageManager myLanguageManager;
        protected IImageStore myImageStore;
        protected IConfigurationDataManager myConfigurationDataManager;
        protected PreferredDeviceManager myPreferredDeviceManager;
        protected IConversationManager myConversationManager;

        #endregion

        protected IncomingToastHandler(IBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;
            myLanguageManager = bootstrapper.LanguageManager;
            myImageStore = bootstrapper.ImageStore;
            myConfigurationDataManager = bootstrapper.ConfigurationDataManager;
            myPreferredDeviceManager = bootstrapper.PreferredDeviceManager;
            myConversationManager = bootstrapper.ConversationManager;
        }

        #region IIncomingToastHandler

        public abstract void InitializeToast(string contactName, IContact contact, LyncIncomingToast itHandler);

        public abstract void AddPresence(IConversation conversation, LyncIncomingToast toastTemplate);

        /// <summary>
        /// An incoming call toast takes the user's attention: an open switch-mode menu of the option pane is closed.
        /// </summary>
        public void CheckAndCloseSwitchModePopUp()
        {
            IUserOptionsPane pane = myBootstrapper.UserOptionsPaneManager == null ? null
                : myBootstrapper.UserOptionsPaneManager.GetUserOptionsPane() as IUserOptionsPane;
            if (pane != null && !pane.IsUserOptionsPaneClosed)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Closing the switch mode pop-up");
                pane.CloseExistingPopUps(SettingsPanePopUps.SwitchModePopUp);
            }
        }

        #endregion
    }
}
