/*
 * Specialises the shared Lync conversation manager for Lync 2013 tabbed conversations. Adding or
 * removing a conversation refreshes tab automation ids through CCBarTabStateController, and both
 * disable paths clear that controller's conversation list before the base class runs. The factory
 * overrides hand the inherited myBootstrapper to every conversation and call control bar they
 * create. The lookup helpers match conversations to tabs by TabId, or by tab name and participant
 * count. They all lock the inherited conversations list's SyncRoot, and name matching can refresh
 * a contact's display name from the native client.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Text.RegularExpressions;
using System.Windows.Automation;
using Framework;
using LyncAddin;
using LyncAddin.LyncNativeInterfaces;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;

/// <summary>
/// This is a Control Manager specific for Lync 2013
/// </summary>
namespace Lync2013Addin
{
    /// <summary>
    /// LyncAddInConversationManager extends LyncAddin.LyncAddInConversationManager
    /// </summary>
    /// <remarks>Since different versions of lync are available this LyncAddInConversationManager
    /// is specifically for version 2013</remarks>
    public class LyncAddinConversationManager : LyncAddin.LyncAddinConversationManager
    {
        private const string LOGTAG = "Lync2013AddinConversationManager: ";

        /// <summary>
        /// Constructor
        /// </summary>
        /// <remarks>The call to the parent class LyncAddInConversationManager constructor
        /// ensures that the Logger is started</remarks>
        public LyncAddinConversationManager(IBootstrapper bootstrapper) : base (bootstrapper)
        {
        }

        /// <summary>
        /// Lync 2013 specific code added to te AddConversation task
        /// </summary>
        /// <param name="con">IConversation to add</param>
        /// <remarks>Calls the parents AddConversation</remarks>
        public override void AddConversation(IConversation con)
        {
            // The base class handles the addition first; only then are the tab automation ids
            // refreshed.
            base.AddConversation(con);
            CCBarTabStateController.Instance.UpdateAutomationIds();
            return;
        }

        /// <summary>
        /// Lync 2013 specific additional code for RemoveConversation
        /// </summary>
        /// <param name="con">IConversation to update</param>
        public override void RemoveConversation(IConversation con)
        {
            // Same ordering as AddConversation: the base removal runs before the automation ids
            // are refreshed.
            base.RemoveConversation(con);
            CCBarTabStateController.Instance.UpdateAutomationIds();
            return;
        }

        /// <summary>
        /// Disable the addin when network goes down
        /// </summary>
        /// <returns>true if disabling is ok</returns>
        public override bool DisableForNetworkOutage()
        {
            // The tab controller's list is cleared before the base disable runs, and the base
            // result is returned unchanged.
            CCBarTabStateController.Instance.ClearConversationList();
            return base.DisableForNetworkOutage();
        }

        /// <summary>
        /// Disable the addin
        /// </summary>
        /// <returns>true if disabling is ok</returns>
        public override bool Disable()
        {
            // Mirrors DisableForNetworkOutage: clear the tab controller's list, then pass through
            // the base result.
            CCBarTabStateController.Instance.ClearConversationList();
            return base.Disable();
        }

        /// <summary>
        /// Override in case you want to create your own instance of the LyncCallControl
        /// </summary>
        /// <returns>ICallControl</returns>
        public override ICallControlBar CreateCallControlBar(IConversation con)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "Lync2013AddinConversationManager: CreateCallControlBar");
            // Each call builds a new bar bound to this conversation and the shared bootstrapper.
            return new LyncCallControlBar(con, myBootstrapper);
        }

        /// <summary>
        /// Factory overloads overridden from the base class; each forwards its arguments plus the
        /// inherited myBootstrapper to the matching LyncAddinConversation constructor.
        /// </summary>
        protected override LyncAddin.LyncAddinConversation CreateLyncAddinConversation(ContactDictionary contacts)
        {
            return new LyncAddinConversation(contacts, myBootstrapper);
        }

        protected override LyncAddin.LyncAddinConversation CreateLyncAddinConversation(ContactDictionary contacts,
             string state, string destinationPhoneType, string contextData)
        {
            // The constructor takes contextData after the bootstrapper, unlike this method's own
            // parameter order.
            return new LyncAddinConversation(contacts, state, destinationPhoneType, myBootstrapper, contextData);
        }

        protected override LyncAddin.LyncAddinConversation CreateLyncAddinConversation(ILConversationWindow window, ContactDictionary participants)
        {
            return new LyncAddinConversation(window, participants, myBootstrapper);
        }

        /// <summary>
        /// Blanks TabId on every non-null conversation under the list lock, so all of them become
        /// candidates for the no-tab-id lookups below.
        /// </summary>
        public void ClearTabIdsFromConversations()
        {
            lock (((ICollection)conversations).SyncRoot)
            {
                foreach (IConversation conv in conversations)
                {
                    if (conv != null)
                        conv.TabId = String.Empty;
                }
            }
        }

        /// <summary>
        /// Returns the first conversation in list order whose TabId equals id, or null when none
        /// matches.
        /// </summary>
        public IConversation GetConversationWithTabId(string id)
        {
            lock (((ICollection)conversations).SyncRoot)
            {
                foreach (IConversation conv in conversations)
                {
                    if (conv != null && conv.TabId.Equals(id))
                    {
                        return conv;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Derives the expected participant count, excluding the local user, from a tab name's
        /// bracketed suffix, then searches by that count and the full name. For "John Smith (3)"
        /// the text inside the brackets is "3", giving 3 - 1 = 2. For "Team (4 people)" the regex
        /// keeps "4", giving 3.
        /// </summary>
        public IConversation GetLastConversationWithNoTabId(string name)
        {
            // Stays 0 when the name has '(' but no ')', so only conversations with zero
            // participants can match.
            int numberInConversation = 0;

            // C-XAML tab name format: it is something like Jonh Smith (3)
            int start = name.IndexOf('(');
            if ( start != -1 )
            {
                int end = name.IndexOf(')');
                if ( end != -1 )
                {
                    string strNumberInConversation = name.Substring(start + 1, end - start - 1);

                    string actualNumber = null;
                    try
                    {
                        // If the brackets hold no digits, Value is empty, int.Parse throws
                        // FormatException, and the count falls back to 1.
                        actualNumber = Regex.Match(strNumberInConversation, @"\d+").Value;
                        // "-1" is because numberInConversation doesn't contain local user
                        numberInConversation = int.Parse(actualNumber) - 1;
                    }
                    catch (FormatException)
                    {
                        // if there is any exception, then this is a 2-party conversation
                        numberInConversation = 1;
                    }
                }
            }
            else
            {
                // if there is no number, then this is a 2-party conversation
                numberInConversation = 1;
            }

            // The unmodified name, suffix included, is what gets compared against contact names.
            return FindConversationMatchByName(numberInConversation, name);
        }

        private IConversation FindConversationMatchByName(int numberInConversation, String name)
        {
            lock (((ICollection)conversations).SyncRoot)
            {
                // Scans from the highest index down, so the most recently added candidate wins. A
                // candidate needs an empty TabId and exactly the requested participant count.
                for ( int i = conversations.Count-1; i >= 0; i-- )
                {
                    IConversation conv = conversations[i];
                    if (conv != null &&
                        String.IsNullOrEmpty(conv.TabId) &&
                        conv.Participants != null &&
                        conv.Participants.Count == numberInConversation)
                    {
                        // Only the first participant in the dictionary's enumeration order is
                        // checked against the name.
                        IContact contact = conv.Participants.Values.First();
                        if (contact != null)
                        {
                            string contactName = contact.Name as string;
                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                                "Lync2013AddinConversationManager: FindConversationMatchByName() contactName=" + contactName);

                            if (contactName != null && contactName.Equals(name))
                            {
                                return conv;
                            }
                            else if (UpdateContactIfDisplayNameChanged(contact) &&
                                contact.Name != null && contact.Name.Equals(name))
                            {
                                return conv;
                            }
                        }

                        // if this is a conference call, return it
                        if (conv.Participants.Count > 1)
                        {
                            // When the name matches neither way, a multi-party candidate is still
                            // returned; a single-participant candidate is skipped.
                            return conv;
                        }
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up the native contact by SipUri and reads its DisplayName. It adopts that name
        /// when it is non-empty and differs, unless the native name looks like a phone number while
        /// the current one does not. It returns true only when contact.Name was changed.
        /// </summary>
        private bool UpdateContactIfDisplayNameChanged(IContact contact)
        {
            if (contact.SipUri != null)
            {
                ILContact lyncContact = NativeAPI.GetNativeClient.GetContactByUri(contact.SipUri.ToString());
                if (lyncContact != null)
                {
                    string lyncContactName = lyncContact.GetContactInformation(NativeAPI.ContactInformationType.DisplayName).ToString();
                    ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "Lync2013AddinConversationManager: Uri=" + contact.SipUri + " LyncNativeName " + lyncContactName);
                    if (!string.IsNullOrEmpty(lyncContactName) && !lyncContactName.Equals(contact.Name))
                    {
                        // Update when the current name is itself a number, or when the new name is
                        // not. For example, a number-like current name is replaced by "Jane Doe",
                        // but "Jane Doe" is not replaced by a number.
                        if( Utilities.IsPhonePattern(contact.Name) == true ||
                            Utilities.IsPhonePattern(lyncContactName) == false)
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                                "Lync2013AddinConversationManager: Lync native contact name changed, update contact name to: " + lyncContactName);
                            contact.Name = lyncContactName;
                            return true;
                        }
                        else
                        {
                            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose,
                                "Lync2013AddinConversationManager: Lync native contact name changed to diallable number: " + lyncContactName + " not updating");
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Collects every conversation with an empty TabId whose call control bar exists and is not
        /// NonTabbed.
        /// </summary>
        public List<IConversation> GetConversationsWithNoTabId()
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "Lync2013AddinConversationManager: GetConversationsWithNoTabId");

            // Results come out in reverse list order, newest first.
            List<IConversation> result = new List<IConversation>();
            lock (((ICollection)conversations).SyncRoot)
            {
                for (int i = conversations.Count - 1; i >= 0; i--)
                {
                    IConversation conv = conversations[i];
                    if (conv != null && String.IsNullOrEmpty(conv.TabId))
                    {
                        // The direct cast matches what CreateCallControlBar produces here; a bar
                        // of another type would raise InvalidCastException.
                        LyncCallControlBar lyncCallContol = (LyncCallControlBar)conv.CallControlBar;
                        if (lyncCallContol != null && lyncCallContol.TabState != CCBarTabState.NonTabbed)
                        {
                            result.Add(conv);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Without tabbed conversations the window itself is closed; with them, only the
        /// conversation is ended, and only if one was given.
        /// </summary>
        protected override void CloseCreatedConversationWindow(ILConversationWindow conversationWindow, ILConversation con)
        {
            if (TabConversationsSettingHandler.Instance.IsTabbedConversationsEnabled == false)
            {
                conversationWindow.Close();
            }
            else
            {
                if (con != null)
                {
                    con.End();
                }
            }
        }
    }
}
