/*
 * Contract for the hosting client: it reports the user's phone number and availability, opens
 * conversation windows and tracks sign-out. It also exposes the client window's position, size and
 * handle as Int32 values. IsPointOverClient takes a WPF Point from System.Windows.
 */
using System;
using System.Windows;

namespace Framework
{
    public interface IClientManager
    {
        Tel ObtainMyPhoneNumber(PhoneNumberType type);
        String ObtainMyAvailability();
        void CreateConversationWindow(AddinURI contactUri, IConversation con);

        void SubscribeToLifeCycleEvents();

        void HandleClientSignedOut();

        Int32 ClientWindowTop { get; set; }
        Int32 ClientWindowLeft { get; set; }
        Int32 ClientWindowHeight { get; set; }
        Int32 ClientWindowWidth { get; set; }
        Int32 ClientWindowHWND { get; }

        bool ClientWindowIsClosed { get; }

        bool IsClientSignedOut { get; }

        bool IsClientSignBack();

        bool IsCommunicatorSignedOut { get; set; }

        void MinimizeAddin();

        bool IsClientForeground(IntPtr mainBarHandle);
        bool IsPointOverClient(Point p);
    }
}
