/*
 * Drives the add-in from text commands, where element 1 of the argument array names the command
 * and later elements carry its arguments. InvokeCommand handles call control and call-state
 * queries, and InvokeSettingCommand handles presence, logging, provider, debug, voicemail and
 * forwarding settings. Each handler reaches the right manager through the bootstrapper given at
 * construction, acts through it, and reports through UpdateLogFile. UpdateLogFile both traces and
 * appends to a text file under the user's application data folder. The log path is a static field,
 * so a 'logfile' command changes where output goes for every instance in the process.
 */
using Galdevia.UCA.Logger;
using Framework;
using LyncAddin;
using Microsoft.Practices.ServiceLocation;
using System;
using System.Diagnostics;
using System.IO;
using System.Collections.Generic;

namespace LyncAddin
{
    public class AutomationManager
    {
        // Master directory for logging automation commands
        private static string LogDir = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Fabrikam"), "Fabrikam Communicator for Microsoft Lync") + @"\auto\";
        /// <summary>
        /// This is the default target. SetLogFile replaces it with LogDir plus a chosen name plus
        /// .log, and because the field is static the change lasts for the rest of the process.
        /// </summary>
        private static string logFile = LogDir + "automation.log";

        private const string LOGTAG = "AutomationManager";
        private const string logFileSuffix = ".log";

        private IBootstrapper bootstrapper;
        private PreferredDeviceManager pdm;
        private IConversationManager conversationManager;

        public AutomationManager(IBootstrapper bootstrapper)
        {
            this.bootstrapper = bootstrapper;
            // These two managers are read once here and reused. Other handlers read bootstrapper
            // properties each time they run.
            this.pdm = bootstrapper.PreferredDeviceManager;
            this.conversationManager = bootstrapper.ConversationManager;
            // The directory is created up front because File.AppendAllText in UpdateLogFile
            // creates missing files but not missing folders.
            Utilities.CreateDirectoryIfNeeded(LogDir);
        }

        /// <summary>
        /// Trigger action for this plugin from the command line. This way the plugin can be automatic from CMDLINE
        /// Built for BOT testing.
        /// </summary>
        public void InvokeCommand(String[] commandParameters)
        {
            // Element 0 is never read. Element 1 is lower-cased so command matching ignores case.
            // An array with fewer than two elements throws IndexOutOfRangeException, and so do
            // commands that read elements 2 or 3 when those are missing.
            String command = commandParameters[1].ToLower();
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "AutomationManager.InvokeCommand." + command);

            // Each command has its own if rather than else-if, so every comparison runs. The names
            // are distinct, so at most one branch matches.
            if ("disable".Equals(command))
            {
                ((IManageable)bootstrapper).Disable();
            }
            if ("makecall".Equals(command))
            {
                // The number to dial is element 2, lower-cased and then wrapped as a TelString.
                Tel callee = new TelString(commandParameters[2].ToLower());
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "AutomationManager.InvokeCommand.makecall.callee " + callee);
                MakeCall(callee);
            }
            if ("makecallcontact".Equals(command))
            {
                // Element 2 must be a contact URI and element 3 a phone-number type name, which
                // MakeCallContact resolves through PhoneNumberType.GetType.
                AddinURI uri = AddinURI.Create(commandParameters[2].ToLower());
                string device = commandParameters[3].ToLower();
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "AutomationManager.InvokeCommand.makecallcontact.uri " + uri.Uri + " device " + device);
                MakeCallContact(uri, device);
            }
            if ("redial".Equals(command))
            {
                // Redial repeats whatever MakeCall or MakeCallContact last stored in
                // LastNumberDialed.
                Tel callee = bootstrapper.ConfigurationDataManager.LastNumberDialed;
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "AutomationManager.InvokeCommand.redial.callee " + callee);
                MakeCall(callee);
            }
            if ("endcall".Equals(command))
            {
                // End, hold, retrieve, DTMF and in-call-with all act on the conversation manager's
                // current active conversation. Each helper returns silently when that conversation
                // is null.
                EndActiveCall(ObtainActiveConversation());
            }
            if ("holdcall".Equals(command))
            {
                HoldActiveCall(ObtainActiveConversation());
            }

            if ("activecalls".Equals(command))
            {
                UpdateLogFile("AutomationManager.activecalls " + this.conversationManager.GetConversationsInAnActiveCallState());
            }
            if ("isinacall".Equals(command))
            {
                IfInACall();
            }
            if ("inacallwith".Equals(command))
            {
                IfInACallWith(ObtainActiveConversation());
            }
            if ("isalerting".Equals(command))
            {
                IfAlerting();
            }
            if ("isalertingwith".Equals(command))
            {
                // Alerting-side commands use the first conversation in the alerting list. With two
                // ringing calls, only the first one listed is answered, ignored, redirected or
                // reported.
                IfAlertingWith(ObtainAlertingConversation());
            }
            if ("answercall".Equals(command))
            {
                AnswerActiveCall(ObtainAlertingConversation());
            }
            if ("ignorecall".Equals(command))
            {
                IgnoreActiveCall(ObtainAlertingConversation());
            }
            if ("redirectcall".Equals(command))
            {
                // The redirect target is element 2, wrapped as a TelString.
                RedirectActiveCall(ObtainAlertingConversation(), new TelString(commandParameters[2].ToLower()));
            }
            if ("retrievecall".Equals(command))
            {
                RetrieveActiveCall(ObtainActiveConversation());
            }
            if ("dtmfactivecall".Equals(command))
            {
                // Element 2 is the digit string, and each character of it goes out as a separate
                // dialpad request.
                DTMFActiveCall(ObtainActiveConversation(), commandParameters[2].ToLower());
            }
            if ("switchmode".Equals(command))
            {
                // Unlike the other arguments, the provider name is upper-cased before lookup. The
                // switch then goes through the options pane, whereas activeprovider in
                // InvokeSettingCommand writes configuration directly.
                string provider = commandParameters[2].ToUpper();
                ProviderType pt = ProviderType.GetProviderType(provider);
                UpdateLogFile("AutomationManager.InvokeCommand.switchmode.provider " + provider + " providerType " + pt);
                SwitchMode(ProviderType.GetProviderType(provider));
            }

            if ("signout".Equals(command))
            {
                UpdateLogFile("AutomationManager.InvokeCommand.signout");
                Signout();
            }

        }

        /// <summary>
        /// Trigger action for this plugin from the command line. This way the plugin can be automatic from CMDLINE
        /// Built for BOT testing.
        /// </summary>
        public void InvokeSettingCommand(String[] commandParameters)
        {
            // Uses the same argument layout as InvokeCommand: element 1 names the setting command
            // and element 2 carries its value where one is needed.
            String command = commandParameters[1].ToLower();
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "AutomationManager.InvokeSettingCommand." + command);

            if ("presence".Equals(command))
            {
                GetPresence();
            }
            if ("setpresence".Equals(command))
            {
                UpdatePresence(commandParameters[2].ToLower());
            }
            if ("echo".Equals(command))
            {
                // Writes element 2, lower-cased, straight to the trace and the log file as a line
                // of its own.
                UpdateLogFile(commandParameters[2].ToLower());
            }
            if ("logfile".Equals(command))
            {
                // Only the file name changes. The directory stays LogDir and .log is appended, so
                // 'run1' gives run1.log in the auto folder.
                SetLogFile(commandParameters[2].ToLower());
            }
            if ("activeprovider".Equals(command))
            {
                SetActiveProvider(commandParameters[2].ToLower());
            }
            if ("isindebugmode".Equals(command))
            {
                IsInDebugMode();
            }
            if ("setdebugmode".Equals(command))
            {
                // Any value other than 'true', in any letter case, turns debug mode off.
                SetDebugMode(commandParameters[2].ToLower());
            }
            if ("getvoicemaildn".Equals(command))
            {
                GetVoiceMailNumber();
            }
            if ("setvoicemaildn".Equals(command))
            {
                SetVoiceMailNumber(new TelString(commandParameters[2].ToLower()));
            }
            if ("isec500".Equals(command))
            {
                IsEC500();
            }
            if ("iscallforward".Equals(command))
            {
                IsCallForward();
            }
            if ("setcallforward".Equals(command))
            {
                SetCallForward(commandParameters[2].ToLower());
            }
            if ("cancelcallforward".Equals(command))
            {
                CancelCallForward();
            }
        }

        /// <summary>
        /// Dials from Tel.MyNumber through the active provider and then records the callee for
        /// redial. LastNumberDialed is set only after MakeCall and the log write return, so if
        /// either throws, the previous number is kept.
        /// </summary>
        private void MakeCall(Tel callee)
        {
            pdm.ActiveProvider.MakeCall(Tel.MyNumber, callee, false);
            UpdateLogFile("AutomationManager.MakeCall.callee " + callee);
            bootstrapper.ConfigurationDataManager.LastNumberDialed = callee;
        }

        /// <summary>
        /// Finds the contact by URI, takes its number of the requested type and dials it. When the
        /// contact has no such number, it logs 'undefined' and returns without dialling or changing
        /// LastNumberDialed. A successful dial here is not written to the log file.
        /// </summary>
        private void MakeCallContact(AddinURI uri, string device)
        {
            LyncAddinContactManager contactManager = (LyncAddinContactManager)this.bootstrapper.ContactManager;
            IContact contact = contactManager.GetContact(uri);
            Tel number = contact.GetPhoneNumberByType(PhoneNumberType.GetType(device));
            if (AddinURI.IsNullOrEmpty(number))
            {
                UpdateLogFile("AutomationManager.MakeCallContact.uri " + uri.Uri + " device " + device + " undefined");
                return;
            }
            pdm.ActiveProvider.MakeCall(Tel.MyNumber, number, false);
            bootstrapper.ConfigurationDataManager.LastNumberDialed = number;
        }

        //----------------------------------------------------------------------------------------------
        // QUERY
        //----------------------------------------------------------------------------------------------
        
        private IConversation ObtainActiveConversation()
        {
            return this.conversationManager.ActiveConversation;
        }

        /// <summary>
        /// Returns the first alerting conversation, or null when nothing is ringing. The action
        /// helpers rely on that null to skip their work.
        /// </summary>
        private IConversation ObtainAlertingConversation()
        {
            IList<IConversation> convs = this.conversationManager.GetConversationsInAlertingState();
            return (convs.Count > 0) ? convs[0] : null;
        }

        //----------------------------------------------------------------------------------------------
        // IF
        //----------------------------------------------------------------------------------------------

        private void IfInACall()
        {
            UpdateLogFile("AutomationManager.InACall " + this.conversationManager.IsAnyConversationInaCall());
        }

        private void IfInACallWith(IConversation icon)
        {
            // Returns with no log line at all when there is no active conversation, so the log
            // file shows nothing for this query in that case.
            if (icon == null) { return; }
            UpdateLogFile("AutomationManager.InACallWith.participants " + icon.Participants);
        }

        private void IfAlerting()
        {
            IList<IConversation> convs = this.conversationManager.GetConversationsInAlertingState();
            // The conversation list goes only to the verbose trace. The file receives just true or
            // false.
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "AutomationManager.IsAlerting.conversationList " + convs);
            UpdateLogFile("AutomationManager.IsAlerting " + (convs.Count > 0));
        }

        private void IfAlertingWith(IConversation icon)
        {
            if (icon == null) { return; }
            UpdateLogFile("AutomationManager.IsAlertingWith.participants " + icon.Participants);
        }

        //----------------------------------------------------------------------------------------------
        // ACTION
        //----------------------------------------------------------------------------------------------

        private void SwitchMode(ProviderType provider)
        {
            // The options pane must be the concrete LyncUserOptionsPane, or the cast throws
            // InvalidCastException.
            LyncUserOptionsPane lyncPane = (LyncUserOptionsPane)this.bootstrapper.UserOptionsPaneManager.GetUserOptionsPane();
            lyncPane.SwitchMode(provider.ToString(), false);
        }

        private void EndActiveCall(IConversation icon)
        {
            if (icon == null) { return; }
            UpdateLogFile("AutomationManager.EndActiveCall.icon " + icon);
            this.conversationManager.EndCall(icon);
        }

        private void HoldActiveCall(IConversation icon)
        {
            if (icon == null) { return; }
            UpdateLogFile("AutomationManager.HoldActiveCall.icon " + icon);
            this.conversationManager.HoldCall(icon);
        }

        private void RetrieveActiveCall(IConversation icon)
        {
            if (icon == null) { return; }
            UpdateLogFile("AutomationManager.RetrieveActiveCall.icon " + icon);
            this.conversationManager.RetrieveCall(icon);
        }

        private void DTMFActiveCall(IConversation icon, String digits)
        {
            if (icon == null) { return; }
            UpdateLogFile("AutomationManager.DTMFActiveCall.icon " + icon);
            // Digits are sent one at a time, in order, each addressed by the conversation's
            // SessionID and logged before it is sent. For example, '12#' gives three requests:
            // '1', '2', '#'.
            for (int i = 0; i < digits.Length; i++)
            {
                string nextDigit = digits.Substring(i, 1);
                UpdateLogFile("AutomationManager.DTMFActiveCall.digit " + nextDigit);
                pdm.ActiveProvider.SendDialpadRequest(icon.SessionID, nextDigit);
            }
        }

        private void AnswerActiveCall(IConversation icon)
        {
            if (icon == null) { return; }
            UpdateLogFile("AutomationManager.AnswerActiveCall.icon " + icon);
            this.conversationManager.AnswerCall(icon);
        }

        private void IgnoreActiveCall(IConversation icon)
        {
            if (icon == null) { return; }
            UpdateLogFile("AutomationManager.IgnoreActiveCall.icon " + icon);
            this.conversationManager.IgnoreCall(icon, 0);
        }

        private void RedirectActiveCall(IConversation icon, Tel callee)
        {
            if (icon == null) { return; }
            UpdateLogFile("AutomationManager.RedirectActiveCall.icon " + icon);
            this.conversationManager.RedirectCall(icon, callee);
        }

        private void Signout()
        {
            // The entry is logged before delegating, so it is written even if the sign-out handler
            // throws.
            UpdateLogFile("AutomationManager.Signout");
            bootstrapper.ClientManager.HandleClientSignedOut();
        }


        //----------------------------------------------------------------------------------------------
        // SETTING: QUERY
        //----------------------------------------------------------------------------------------------

        private void GetPresence()
        {
            // ClientManager must be a LyncClientManager, or the cast throws. Its presence manager
            // supplies the current state, which is logged as its availability string.
            LyncClientManager clientManager = (LyncClientManager)bootstrapper.ClientManager;
            LyncPresenceManager presenceManager = clientManager.LyncPresenceManager;
            LyncPresenceState state = presenceManager.GetCurrentPresenceState();
            UpdateLogFile("AutomationManager.GetPresence " + state.AvailabilityString());
        }

        //----------------------------------------------------------------------------------------------
        // SETTING: ACTION
        //----------------------------------------------------------------------------------------------

        private void UpdatePresence(string parm)
        {
            LyncAddinContactManager contactManager = (LyncAddinContactManager)bootstrapper.ContactManager;
            LyncNativeInterfaces.ILSelf lps = contactManager.Myself;
            // The lower-cased argument is passed unchanged to the self contact's UpdatePresence.
            // Nothing here maps or checks it, and nothing is logged.
            lps.UpdatePresence(parm);
        }

        //----------------------------------------------------------------------------------------------
        // UTILITY
        //----------------------------------------------------------------------------------------------

        public static void UpdateLogFile(String s)
        {
            // Writes each message to both the trace logger and the file.
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, s);
            // The newline goes before each entry rather than after it. As a result the file starts
            // with an empty line and its last line has no terminator.
            File.AppendAllText(logFile, Environment.NewLine + s);
        }

        private static void SetLogFile(String log)
        {
            // Only the name is replaced. The directory is LogDir, which the constructor has
            // already created.
            logFile = LogDir + log + logFileSuffix;
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "AutomationManager.SetLogFile " + log + " " + logFile);
        }

        private void SetActiveProvider(String activeProvider)
        {
            ProviderType providerType = ProviderType.GetProviderType(activeProvider);
            // Writes the provider type straight into configuration without going through the
            // options pane, unlike switchmode.
            this.bootstrapper.ConfigurationDataManager.ActiveProviderType = providerType;
            UpdateLogFile("AutomationManager.SetActiveProvider " + activeProvider);
        }

        private void IsInDebugMode()
        {
            UpdateLogFile("AutomationManager.IsInDebugMode " + this.bootstrapper.ConfigurationDataManager.isInDebugMode());
        }

        private void SetDebugMode(String debugMode)
        {
            bool isInDebugMode = "true".Equals(debugMode.ToLower());
            this.bootstrapper.ConfigurationDataManager.ChangeDebugMode(isInDebugMode);
            // Setting options are reloaded after the flag changes, the same step
            // SetVoiceMailNumber takes after storing a new number.
            this.bootstrapper.SettingsManager.LoadAvailableSettingOptions(false);
            UpdateLogFile("AutomationManager.SetDebugMode " + isInDebugMode);
        }

        private void GetVoiceMailNumber()
        {
            UpdateLogFile("AutomationManager.GetVoiceMailNumber " + this.bootstrapper.ConfigurationDataManager.VoicemailDN);
        }

        private void SetVoiceMailNumber(Tel voiceMailDN)
        {
            this.bootstrapper.ConfigurationDataManager.VoicemailDN = voiceMailDN;
            this.bootstrapper.SettingsManager.LoadAvailableSettingOptions(false);
            UpdateLogFile("AutomationManager.SetVoiceMailNumber " + voiceMailDN);
        }

        private void IsEC500()
        {
            UpdateLogFile("AutomationManager.IsEC500 " + this.bootstrapper.EC500Manager.SparkEC500Status());
        }

        private void IsCallForward()
        {
            UpdateLogFile("AutomationManager.IsCallForward " + this.bootstrapper.CallForwardingManager.GetCallForwarding());
            this.bootstrapper.CallForwardingManager.GetCallForwarding();
        }

        private void SetCallForward(String device)
        {
            LyncAddinContactManager contactManager = (LyncAddinContactManager)this.bootstrapper.ContactManager;
            // The forward target is the signed-in user's own number of the requested type. It is
            // found by building a URI from the self contact and looking that contact up again.
            IContact contact = contactManager.GetContact(AddinURI.Create(contactManager.Myself.Contact.Uri));
            Tel number = contact.GetPhoneNumberByType(PhoneNumberType.GetType(device));
            this.bootstrapper.CallForwardingManager.SetCallForward((string)null, number);
            UpdateLogFile("AutomationManager.SetCallForward.device " + device + " forwardTo " + number);
        }

        private void CancelCallForward()
        {
            this.bootstrapper.CallForwardingManager.CancelCallForward((string)null);
            // 'success' is logged whenever CancelCallForward returns without throwing.
            UpdateLogFile("AutomationManager.CancelCallForward success");
        }
    }
}
