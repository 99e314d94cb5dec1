/*
 * Specializes the shared add-in conversation for the Lync 2013 client. It supplies a Lync-specific
 * call control bar state handler and closes the native window through the call control bar when
 * one exists. UpdateDialedParty replaces the tracked participant with a newly dialed contact and
 * resets the window and tab state, so that a new window can be tracked.
 */
using LyncAddin.LyncNativeInterfaces;
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using System.Diagnostics;
using System.Linq;

namespace Lync2013Addin
{
    /// <summary>
    /// This class is an extension of LyncAddinConversation
    /// </summary>
    public class LyncAddinConversation : LyncAddin.LyncAddinConversation
    {
        private const string LOGTAG = "Lync2013AddinConversation: ";
        #region Constructors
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

        public LyncAddinConversation(ContactDictionary contacts,
                                     string state, string destinationType,
                                     IBootstrapper bootstrapper, string contextData)
            : base(contacts, state, destinationType, bootstrapper, contextData)
        {
        }
        #endregion

        #region MABC CCBStateEventHandler
        /// <summary>
        /// Factory override: the base class obtains its state change handler from here, so Lync
        /// conversations get a LyncCCBarStateChangeHandler bound to this conversation.
        /// </summary>
        protected override CCBarSystemStateChangeHandler CreateCcBarSystemStateChangeHandler(IBootstrapper bootstrapper)
        {
            return new LyncCCBarStateChangeHandler(this, bootstrapper);
        }
        #endregion

        /// <summary>
        /// Does nothing when no native window is tracked. When a call control bar exists, the
        /// window is closed through it; the window is closed directly only when there is no bar.
        /// </summary>
        public override void CloseClientConversationWindow()
        {
            if (myNativeConversationWind != null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Close native conversation window.");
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

        protected override void UpdateDialedParty(IContact dialedParty, Framework.Tel calledNumber)
        {
            // When allowed, the first entry of Participants is replaced by dialedParty.
            // Participants must not be empty at that point, because First() throws on an empty
            // sequence.
            if (ShouldUpdateDialedParty(dialedParty))
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "UpdateDialedParty dialedParty " + dialedParty.Name
                        + " phone number " + calledNumber.Debug);

                //remove old participant
                RemoveParticipant(Participants.Values.First());

                AddParticipant(dialedParty);

                //reset tab Ids for new contacts
                TabId = string.Empty;
                PaneId = string.Empty;
                // Takes the device type from the dialed number; when that gives "Unknown", it
                // falls back to the contact's device hierarchy.
                CalledPhoneType = dialedParty.GetDeviceTypeByNumber(calledNumber);

                if ("Unknown".Equals(CalledPhoneType))
                {
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "UpdateDialedParty unknown phone type for called number");
                    CalledPhoneType = dialedParty.GetDeviceTypeByHierarchy();
                }
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "UpdateDialedParty refreshed CalledPhoneType " + CalledPhoneType);

                // Must run before myNativeConversationWind is cleared below, because
                // CloseClientConversationWindow does nothing once that field is null.
                CloseClientConversationWindow();
                if (null != CallControlBar)
                {
                    // With tabbed conversations, the tab state is reset to Unknown and marked not
                    // popped out; otherwise it is fixed to NonTabbed.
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
                
                myNativeConversationWind = null;
                RespondToMOCWindowDestroiedInProcess = true;

                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "UpdateDialedParty closed window");
            }
        }

    }
}
