/*
 * Shows info, warning and error messages, in most cases owned by a window. Only ShowErrorMsgDialog
 * returns a MessageBoxResult, and Clean takes a message box title.
 */
using System.Windows;

namespace Framework
{
    public interface IPopupManager
    {
        void ShowInfoMsg(Window owner, string msg);
        void ShowErrorMsg(Window owner, string msg);
        void ShowErrorMsg(string msg);
        void ShowWarningMsg(Window owner, string msg);
        MessageBoxResult ShowErrorMsgDialog(Window owner, string msg, MessageBoxButton buttonType);
        void Clean(string mBoxTitle);
    }
}
