/*
 * Bridges an add-in conversation to the native Lync client. It opens a native instant message
 * window through Lync Automation, hands the resulting window back to the add-in conversation, and
 * forwards incoming instant messages to it. CreateNativeConversation snapshots the participants
 * and starts the window asynchronously; on failure it runs the conversation's failure cleanup and
 * queues an error popup. The Automation callback is moved onto the WPF dispatcher before
 * EndStartConversation is called. Subscribing and unsubscribing read the native Conversation
 * object and so need NativeConversation to be set first.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using LyncAddin.LyncNativeInterfaces;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;
using Microsoft.Lync.Model.Extensibility;
using Microsoft.Practices.ServiceLocation;

namespace Lync2013Addin
{
    public class LNConversationHelper : ILConversationHelper
    {
        const string LOGTAG = "LNConversationHelper: ";

        private LyncBootstrapper myBootstrapper;
        /// <summary>
        /// Participant snapshot taken when the window is requested; the callback puts it back on
        /// the conversation only when Called is null.
        /// </summary>
        private Framework.ContactDictionary tempParticipantList;

        LyncAddinConversation myLyncConversation;
        public LNConversationHelper(LyncBootstrapper bootstrapper, LyncAddin.LyncAddinConversation lyncConversation)
        {
            myBootstrapper = bootstrapper;
            myLyncConversation = (LyncAddinConversation)lyncConversation;
        }

        public void CreateNativeConversation(string[] ptcpts, string contextData)
        {
            try
            {
                tempParticipantList = new Framework.ContactDictionary(myLyncConversation.Participants);

                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "CreateNativeConversation with " + tempParticipantList);
                foreach (string ptcpt in ptcpts)
                {
                    ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Native participant: " + ptcpt);
                }

                Automation automation = LyncClient.GetAutomation();
                // A leading "AutomationModalities=InstantMessage" prefix is removed and the
                // remainder becomes the first message; for example
                // "AutomationModalities=InstantMessageHello" becomes "Hello". A null contextData
                // throws here and ends in the general catch below.
                if (contextData.StartsWith("AutomationModalities=InstantMessage")) 
                {
                    contextData = contextData.Substring("AutomationModalities=InstantMessage".Length);
                }
                
                Dictionary<AutomationModalitySettings, object> newDictionary = new Dictionary<AutomationModalitySettings, object>();
                newDictionary.Add(AutomationModalitySettings.FirstInstantMessage, contextData);

                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "LyncClient.GetAutomation().BeginStartConversation starting.");
                // Returns at once; the window arrives through ConversationWindowCreatedCallback.
                // The state argument is null, so the callback works only from this instance's
                // fields.
                IAsyncResult result = automation.BeginStartConversation(AutomationModalities.InstantMessage, ptcpts, newDictionary, new AsyncCallback(ConversationWindowCreatedCallback), null);
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "LyncClient.GetAutomation().BeginStartConversation completed?  " + result.IsCompleted);
            }
            catch (OutOfMemoryException)
            {
                // Out-of-memory is rethrown rather than handled as a window-creation failure.
                throw;
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, ex, LOGTAG + "Could not create native conversation window: ");
                if (myLyncConversation != null)
                {
                    // Passes false here, while the failure path in the asynchronous callback
                    // passes true.
                    myLyncConversation.CreateConversationWindowFailCleanup(false);
                }

                // The popup is skipped when the bootstrapper, its language manager or its popup
                // manager is missing. It is queued at Send priority, so this method returns
                // without waiting for it.
                if (myBootstrapper != null && myBootstrapper.LanguageManager != null && myBootstrapper.PopupManager != null)
                {
                    Application.Current.Dispatcher.BeginInvoke((System.Action)delegate
                    {
                        myBootstrapper.PopupManager.ShowErrorMsg(Application.Current.MainWindow, myBootstrapper.LanguageManager.GetDisplayText("String_MakeCallFailed"));
                    }, System.Windows.Threading.DispatcherPriority.Send);
                }
            }    
        }

        void ConversationWindowCreatedCallback(IAsyncResult ar)
        {
            // The Automation callback can run on a thread other than the UI thread, so the
            // handling is moved onto the WPF dispatcher.
            Application.Current.Dispatcher.BeginInvoke((System.Action)delegate
            {
                this.HandleConversationCreatedCallback(ar);
            }, System.Windows.Threading.DispatcherPriority.Send);
        }

        void HandleConversationCreatedCallback(IAsyncResult ar)
        {
            try
            {
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, LOGTAG + "ConversationWindowCreatedCallBack: Automation Callback called. Operation completed?  " + ar.IsCompleted);
                // EndStartConversation surfaces any failure of the start request. Only
                // OperationException is caught below; any other exception escapes to the
                // dispatcher.
                ConversationWindow window = LyncClient.GetAutomation().EndStartConversation(ar);
                if(myLyncConversation.Called == null)
                {
                    myLyncConversation.Participants = tempParticipantList;
                }
                myLyncConversation.NativeConversationCreated(new LNConversationWindow(window));
                // A pending minimize request is honoured once and then cleared, so later windows
                // are brought to the top instead.
                if (myLyncConversation.MinimizeBossConversation == true)
                {
                    myLyncConversation.MinimizeConversation();
                    myLyncConversation.RestoreFocus();
                    myLyncConversation.MinimizeBossConversation = false;
                }
                else
                {
                    myLyncConversation.BringConversationToTop();
                }
            }
            catch (OperationException ex)
            {
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, ex, LOGTAG + "ConversationWindowCreatedCallback: Could not create native conversation window oe: ");
                if (myLyncConversation != null)
                {
                    myLyncConversation.CreateConversationWindowFailCleanup(true);
                }
            }
        }

        public void SubscribeForInstantMessageEvents()
        {
            Conversation conversation = (Conversation)myLyncConversation.NativeConversation.NativeObject;

            Modality modality;
            // Nothing is subscribed when the conversation has no instant message modality.
            if (conversation.Modalities.TryGetValue(ModalityTypes.InstantMessage, out modality))
            {
                ((InstantMessageModality)modality).InstantMessageReceived += InstantMessageReceived;
            }
        }

        void InstantMessageReceived(object sender, MessageSentEventArgs e)
        {
            // Passes only the message text on to the add-in conversation.
            myLyncConversation.InstantMessageReceived(e.Text);
        }

        public void UnsubscribeForInstantMessageEvents()
        {
            try
            {
                Conversation conversation = (Conversation)myLyncConversation.NativeConversation.NativeObject;

                Modality modality;
                if (conversation.Modalities.TryGetValue(ModalityTypes.InstantMessage, out modality))
                {
                    ((InstantMessageModality)modality).InstantMessageReceived -= InstantMessageReceived;
                }
            }
            catch (OperationException ex)
            {
                ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(TraceEventType.Verbose, ex, LOGTAG + "Could not unsubscribe for Instant Message events ");
            }
        }

        public bool CheckIMSession()
        {
            // Reset first, so the flag reflects only this check and stays false when the window,
            // conversation or IM modality is missing.
            myLyncConversation.HasIMSession = false;
            Modality modality;
            if (myLyncConversation.NativeConversationWindow != null && 
                myLyncConversation.NativeConversation != null && 
                ((Conversation)myLyncConversation.NativeConversation.NativeObject).Modalities != null &&
                ((Conversation)myLyncConversation.NativeConversation.NativeObject).Modalities.TryGetValue(ModalityTypes.InstantMessage, out modality))
            {
                object val;
                ((InstantMessageModality)modality).Properties.TryGetValue(ModalityProperty.FocusAttentionState, out val);
                // A missing FocusAttentionState entry leaves val null, which counts as empty. A
                // non-string value would make the cast throw.
                if (!String.IsNullOrEmpty((string)val))
                {
                    myLyncConversation.HasIMSession = true;
                }

                // Text already typed in the add-in also counts as a session, but only when the
                // native IM modality exists.
                if (!String.IsNullOrEmpty(myLyncConversation.IMText))
                {
                    myLyncConversation.HasIMSession = true;
                }
            }
            return myLyncConversation.HasIMSession;
        }
    }
}
