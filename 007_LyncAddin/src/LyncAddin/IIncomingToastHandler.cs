/*
 * Fills an incoming toast from a contact and name, adds conversation presence, and can close the
 * switch-mode popup.
 */
using Framework;
using LyncAddin.LyncNativeInterfaces;

namespace LyncAddin
{
    public interface IIncomingToastHandler
    {
        void InitializeToast(string contactName, IContact contact, LyncIncomingToast itHandler);

        void AddPresence(IConversation conversation, LyncIncomingToast toastTemplate);
        void CheckAndCloseSwitchModePopUp();
    }
}
