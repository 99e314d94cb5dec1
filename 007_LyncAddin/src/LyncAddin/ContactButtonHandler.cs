using System.Windows.Controls;
using System.Windows;
using System.Windows.Automation;
using Framework;
using Framework.DependencyInjection;
using Framework.SDK;
using OneXSip;

namespace LyncAddin
{
    public delegate IContact AsyncGetContact(object searchValue, string searchField);

#if DUPLICATE_OF_FRAMEWORK // Framework.IContactButtonHandler (004) is the one built
    public interface IContactButtonHandler
    {
        void Init(Window addinWin, System.Windows.Controls.Button contactButton);
        void CleanUp();
        void HideContactCallButton();
        void ShowContactCallButton(Rect contactPos, Rect listPos, IContact contact);
        void ResetContactCallButtonPos();
        void ContactCardClosed();
        bool IsActive { get;  }
        bool IsShowing { get; }
        Rect CurrentPosition { get; }
    }
#endif
}
