/*
 * Controls a contact call button: Init takes a WPF Window and Button, ShowContactCallButton places
 * it using the contact's and the list's Rect and the contact, and other methods hide it, reset its
 * position and clean up.
 */
using System.Windows;
using System.Windows.Controls;

namespace Framework
{
    public interface IContactButtonHandler
    {
        void Init(Window addinWin, Button contactButton);
        void CleanUp();
        void HideContactCallButton();
        void ShowContactCallButton(Rect contactPos, Rect listPos, IContact contact);
        void ResetContactCallButtonPos();
        void ContactCardClosed();

        bool IsActive { get; }
        bool IsShowing { get; }
        Rect CurrentPosition { get; }
    }

}
