/*
 * Adapts the shared add-in conversation to the 2013 client by tying it to one native conversation
 * window. The constructors only forward to the base, and the factory override supplies a
 * LyncCCBarStateChangeHandler built around this conversation. UpdateDialedParty swaps the
 * participant for the dialed contact and works out the called device type. It then closes the
 * native window through CloseClientConversationWindow and drops the window reference, so the
 * conversation no longer counts as owning that window. The manager calls HasSameWindow to find
 * conversations that already own a window.
 */
using System;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using LyncAddin;
using LyncAddin.LyncNativeInterfaces;
using Framework;
using ServiceLocation = Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    public partial class LyncAddinConversation : LyncAddin.LyncAddinConversation
    {
        private const string LOGTAG = "Lync2013AddinConversation: ";

        public LyncAddinConversation()
            : base()
        {
        }

        public LyncAddinConversation(ILConversationWindow window, ContactDictionary contacts, IBootstrapper bootstrapper)
            : base(window, contacts, bootstrapper)
        {
        }

        public LyncAddinConversation(ContactDictionary contacts, IBootstrapper bootstrapper)
            : base(contacts, bootstrapper)
        {
        }

        public LyncAddinConversation(ContactDictionary contacts, string state, string destinationType, IBootstrapper bootstrapper, string contextData)
            : base(contacts, state, destinationType, bootstrapper, contextData)
        {
        }

        /// <summary>
        /// The handler gets this conversation as its owner, so the state changes it handles act on
        /// this instance.
        /// </summary>
        protected override CCBarSystemStateChangeHandler CreateCcBarSystemStateChangeHandler(IBootstrapper bootstrapper)
        {
            //The Stage 12 Lync plugin, that can implement flyout, needs selected stuff between CCBarSystemStateChangeHandler
            //and LyncCCBarStateChanged handler, so we create a derived class, that overwrite the methods that it has unique
            //functionality, to implement selected stuff between these two handlers.
            return new LyncCCBarStateChangeHandler(this, bootstrapper);
        }

        /// <summary>
        /// Does nothing unless a native window is attached. When a call control bar exists, the bar
        /// closes the window through CloseNativeWindow, and the window's own Close is only the
        /// fallback.
        /// </summary>
        public override void CloseClientConversationWindow()
        {
            if (myNativeConversationWind != null)
            {
                ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Close native conversation window.");
                if (CallControlBar != null)
                {
                    CallControlBar.CloseNativeWindow();
                }
                else
                {
                    myNativeConversationWind.Close();
                }
            }
        }

        /// <summary>
        /// Windows match by native Handle, not by wrapper object, so two wrappers for the same
        /// window count as equal. The result is false when either side is null.
        /// </summary>
        public bool HasSameWindow(ILConversationWindow win)
        {
            return win != null && myNativeConversationWind != null ? myNativeConversationWind.Handle.Equals(win.Handle) : false;
        }

        /// <summary>
        /// Nothing changes unless ShouldUpdateDialedParty allows it for this contact.
        /// </summary>
        protected override void UpdateDialedParty(IContact dialedParty, Tel calledNumber)
        {
            if (ShouldUpdateDialedParty(dialedParty))
            {
                ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "UpdateDialedParty " + "dialedParty " + dialedParty.Name + " phone number " + calledNumber.Debug);
                // The guard keeps First() from throwing on an empty dictionary. Only the first
                // participant is removed, so any others stay in the conversation.
                if (Participants.Count > 0)
                {
                    RemoveParticipant(Participants.Values.First());
                }

                AddParticipant(dialedParty);

                // Clearing TabId makes the conversation a candidate again for the manager's
                // no-tab-id lookups, which only consider empty TabIds.
                TabId = String.Empty;
                PaneId = String.Empty;
                CalledPhoneType = dialedParty.GetDeviceTypeByNumber(calledNumber);
                // When the lookup by dialed number returns the literal "Unknown", the device type
                // falls back to GetDeviceTypeByHierarchy.
                if ("Unknown".Equals(CalledPhoneType))
                {
                    ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "UpdateDialedParty unknown phone type for called number");
                    CalledPhoneType = dialedParty.GetDeviceTypeByHierarchy();
                }

                ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "UpdateDialedParty refreshed CalledPhoneType " + CalledPhoneType);

                // The close must run before the reference is cleared below, because
                // CloseClientConversationWindow skips its work when myNativeConversationWind is
                // null.
                CloseClientConversationWindow();

                // The cast to LyncCallControlBar works because the 2013 manager's
                // CreateCallControlBar creates that type.
                if (CallControlBar != null)
                {
                    // When tabbed conversations is disabled, we should set the tabstate to non tabbed.
                    // If not we should reset the tabstate so that UpdateTabState() function executes again
                    // for operations such as making modifications for tabbed participant window.
                    if (TabConversationsSettingHandler.Instance.IsTabbedConversationsEnabled)
                    {
                        ((LyncCallControlBar)CallControlBar).TabState = CCBarTabState.Unknown;
                        ((LyncCallControlBar)CallControlBar).TabStateHandler.PoppedOut = false;
                    }
                    else
                    {
                        ((LyncCallControlBar)CallControlBar).TabState = CCBarTabState.NonTabbed;
                    }
                }

                // With the reference cleared, HasSameWindow returns false for this conversation
                // and later close calls do nothing.
                myNativeConversationWind = null;
                RespondToMOCWindowDestroiedInProcess = true;
                ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, "UpdateDialedParty closed window");
            }
        }
    }// EOF Lync2013AddinConversation
}
