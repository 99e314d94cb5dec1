/*
 * Manages the add-in's conversations for the 2013 client and matches them to tabbed conversation
 * windows. It extends the base manager in several ways: it builds the 2013 conversation and call
 * control bar types, and refreshes CCBarTabStateController automation ids after each add and
 * remove. It also clears that controller's list before disabling, and rejects a new conversation
 * whose window is already owned. The tab lookups read and write each conversation's TabId, where
 * an empty value marks a conversation not yet bound to a tab. Every walk over the shared
 * conversations list in this class holds that list's ICollection SyncRoot lock.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Galdevia.UCA.Logger;
using Framework;
using LyncAddin;
using LyncAddin.LyncNativeInterfaces;
using Microsoft.Win32;
using ServiceLocation = Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    public class LyncAddinConversationManager : LyncAddin.LyncAddinConversationManager
    {
        private const string LOGTAG = "Lync2013AddinConversationManager: ";

        public LyncAddinConversationManager(IBootstrapper bootstrapper)
            : base(bootstrapper)
        {
        }

        public override void AddConversation(IConversation con)
        {
            base.AddConversation(con);
            CCBarTabStateController.Instance.UpdateAutomationIds();
        }

        /// <summary>
        /// Runs before the base creates anything. If an existing conversation already owns this
        /// window handle, the new native conversation is ended and the base is skipped. The request
        /// is then re-issued through HandleTelURIRequest with the first participant's Uri. Every
        /// list element must be this namespace's LyncAddinConversation, or the foreach cast throws
        /// InvalidCastException.
        /// </summary>
        protected override void createConversation(ILConversationWindow window, ContactDictionary participants, ILConversation con)
        {
            lock (((System.Collections.ICollection)conversations).SyncRoot)
            {
                foreach (LyncAddinConversation existingCon in conversations)
                {
                    if (existingCon.HasSameWindow(window))
                    {
                        ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Found duplicate window handle. Ending new conversation");
                        con.End();
                        // ElementAt(0) is the first entry in dictionary enumeration order. When
                        // the list is empty, nothing is re-requested and only a log line is
                        // written.
                        if (participants.Count() > 0)
                        {
                            ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Creating new conversation with " + participants.ElementAt(0).Key.Uri);
                            myBootstrapper.ExtRequestManager.HandleTelURIRequest(participants.ElementAt(0).Key.Uri);
                        }
                        else
                        {
                            ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Unable to create new conversation. Empty participant list");
                        }

                        // Returning here means no second conversation is built for a window that
                        // is already tracked.
                        return;
                    }
                }
            }

            base.createConversation(window, participants, con);
        }

        public override void RemoveConversation(IConversation con)
        {
            base.RemoveConversation(con);
            CCBarTabStateController.Instance.UpdateAutomationIds();
        }

        /// <summary>
        /// The controller's conversation list is cleared before the base disable runs. The base
        /// result is returned unchanged.
        /// </summary>
        public override bool DisableForNetworkOutage()
        {
            CCBarTabStateController.Instance.ClearConversationList();
            return base.DisableForNetworkOutage();
        }

        public override bool Disable()
        {
            CCBarTabStateController.Instance.ClearConversationList();
            return base.Disable();
        }

        /// <summary>
        /// Other code casts CallControlBar to LyncCallControlBar, which relies on this factory
        /// being the one that creates the bars.
        /// </summary>
        public override ICallControlBar CreateCallControlBar(IConversation con)
        {
            ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "CreateCallControlBar");
            return new LyncCallControlBar(con, myBootstrapper);
        }

        protected override LyncAddin.LyncAddinConversation CreateLyncAddinConversation(ContactDictionary contacts)
        {
            return new LyncAddinConversation(contacts, myBootstrapper);
        }

        protected override LyncAddin.LyncAddinConversation CreateLyncAddinConversation(ContactDictionary contacts, string state, string destinationPhoneType, string contextData)
        {
            return new LyncAddinConversation(contacts, state, destinationPhoneType, myBootstrapper, contextData);
        }

        protected override LyncAddin.LyncAddinConversation CreateLyncAddinConversation(ILConversationWindow window, ContactDictionary participants)
        {
            return new LyncAddinConversation(window, participants, myBootstrapper);
        }

        /// <summary>
        /// Null entries are skipped. Afterwards every conversation is treated as having no tab
        /// until the tab lookups assign ids again.
        /// </summary>
        public void ClearTabIdsFromConversations()
        {
            lock (((System.Collections.ICollection)conversations).SyncRoot)
            {
                foreach (IConversation conversation in conversations)
                {
                    if (conversation != null)
                    {
                        conversation.TabId = String.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Matching is ordinal and case-sensitive. It returns the first match in list order, or
        /// null when no TabId matches.
        /// </summary>
        public IConversation GetConversationWithTabId(String id)
        {
            lock (((System.Collections.ICollection)conversations).SyncRoot)
            {
                foreach (IConversation conversation in conversations)
                {
                    if (conversation != null && conversation.TabId.Equals(id))
                        return (IConversation)conversation;
                }
            }
            return null;
        }

        /// <summary>
        /// The expected participant count comes from the first digits inside the first parentheses,
        /// minus one. For "Team (3 people)", the text "3 people" yields "3", so the count is 2. A
        /// name without '(' expects 1. With '(' but no ')', the count stays 0. Parentheses with no
        /// digits give an empty Match value, which makes Int32.Parse throw FormatException, so the
        /// count becomes 1.
        /// </summary>
        public IConversation GetLastConversationWithNoTabId(String name)
        {
            int participantCount = 0;
            int idxOpenParenthesis = name.IndexOf('(');
            if (idxOpenParenthesis != -1)
            {
                int idxCloseParenthesis = name.IndexOf(')');
                if (idxCloseParenthesis != -1)
                {
                    String nameParen = name.Substring(idxOpenParenthesis + 1, idxCloseParenthesis - idxOpenParenthesis - 1);
                    String tmp = null;
                    try
                    {
                        tmp = System.Text.RegularExpressions.Regex.Match(nameParen, "\\d+").Value;
                        participantCount = Int32.Parse(tmp) - 1;
                    }
                    catch (FormatException)
                    {
                        participantCount = 1;
                    }
                }
            }
            else
            {
                participantCount = 1;
            }

            return FindConversationMatchByName(participantCount, name);
        }

        /// <summary>
        /// The scan runs from the end of the list, so the most recently added match wins. Only
        /// conversations with an empty TabId and exactly the expected participant count are
        /// considered. A single participant must match the name case-insensitively, either directly
        /// or after the display name is refreshed from the native client. A conversation with more
        /// than one participant is returned on its count alone, even when the name does not match.
        /// </summary>
        private IConversation FindConversationMatchByName(int numberInConversation, string name)
        {
            ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "FindConversationMatchByName() for " + name);
            lock (((System.Collections.ICollection)conversations).SyncRoot)
            {
                for (int i = conversations.Count - 1; i >= 0; --i)
                {
                    IConversation conv = conversations[i];
                    if (conv != null)
                    {
                        if (String.IsNullOrEmpty(conv.TabId) &&
                             conv.Participants != null &&
                             conv.Participants.Count == numberInConversation)
                        {
                            IContact participant = conv.Participants.Values.First();
                            if (participant != null)
                            {
                                String contactName = participant.Name;
                                ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "FindConversationMatchByName() contactName=" + contactName);
                                if (contactName != null && contactName.Equals(name, StringComparison.OrdinalIgnoreCase))
                                    return conv;
                                //If the contact name has dynamically changed; then we need to find the sip uri at that contact and update the
                                //Name
                                if (UpdateContactIfDisplayNameChanged(participant))
                                    if (participant.Name != null)
                                        if (participant.Name.Equals(name, StringComparison.OrdinalIgnoreCase))
                                            return conv;
                            }

                            if (conv.Participants.Count > 1)
                                return conv;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the native DisplayName for the contact's SipUri and copies it into contact.Name
        /// when it is non-empty and differs ignoring case. A name is never replaced by a phone
        /// pattern. If the current name is a phone pattern, the native name is taken in any case.
        /// If the current name is not a phone pattern and the native name is one, the update is
        /// skipped. The method returns true only when Name was changed, and false when the contact
        /// has no SipUri or the native client has no contact for it.
        /// </summary>
        private Boolean UpdateContactIfDisplayNameChanged(IContact contact)
        {
            if (contact.SipUri != null)
            {
                ILContact nativeContact = NativeAPI.GetNativeClient.GetContactByUri(contact.SipUri.ToString());
                if (nativeContact != null)
                {
                    String lyncNativeName = nativeContact.GetContactInformation(NativeAPI.ContactInformationType.DisplayName).ToString();
                    ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Uri=" + contact.SipUri + " LyncNativeName " + lyncNativeName);
                    if (!string.IsNullOrEmpty(lyncNativeName) && !lyncNativeName.Equals(contact.Name, StringComparison.OrdinalIgnoreCase))
                    {
                        if (Framework.Utilities.IsPhonePattern(contact.Name) || !Framework.Utilities.IsPhonePattern(lyncNativeName))
                        {
                            ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Lync native contact name changed, update contact name to: " + lyncNativeName);
                            contact.Name = lyncNativeName;
                            return true;
                        }
                        else //Do not update if the Name has changed to a diallable number
                        {
                            ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Lync native contact name changed to diallable number: " + lyncNativeName + " not updating");
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns a new list, newest first, so callers can use it without holding the lock.
        /// Conversations whose bar is null or NonTabbed are left out. The cast assumes every bar
        /// came from CreateCallControlBar.
        /// </summary>
        public List<IConversation> GetConversationsWithNoTabId()
        {
            ServiceLocation.ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "GetConversationsWithNoTabId");
            List<IConversation> unnamedConversations = new List<IConversation>();
            lock (((System.Collections.ICollection)conversations).SyncRoot)
            {
                for (int i = conversations.Count - 1; i >= 0; --i)
                {
                    IConversation conv = conversations[i];
                    if (conv != null && String.IsNullOrEmpty(conv.TabId))
                    {
                        LyncCallControlBar ccBar = (LyncCallControlBar)conv.CallControlBar;
                        if (ccBar != null && ccBar.TabState != CCBarTabState.NonTabbed)
                            unnamedConversations.Add(conv);
                    }
                }
            }
            return unnamedConversations;
        }

        /// <summary>
        /// With tabbed conversations enabled, the conversation is ended if it is not null, and the
        /// window is not closed here. Otherwise the window is closed directly and the conversation
        /// is not ended here.
        /// </summary>
        protected override void CloseCreatedConversationWindow(ILConversationWindow conversationWindow, ILConversation con)
        {
            if (TabConversationsSettingHandler.Instance.IsTabbedConversationsEnabled)
            {
                if (con != null)
                    con.End();
            }
            else
                conversationWindow.Close();
        }
    }// EOF LyncAddinConversationManager
}
