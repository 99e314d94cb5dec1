/*
 * Fills in an incoming-call toast window with its size, theme template, localized button labels,
 * caller identity and presence icon. InitializeToast sets the toast's template. AddPresence then
 * searches that template for its PresenceView panel, so the template has to be in place before
 * AddPresence runs. Depending on the active provider, the accept controls are replaced by text
 * telling the user to answer on a device. For the rest provider, the decline button is hidden.
 */
namespace Lync2013Addin
{
    using System;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Linq;
    using System.Text.RegularExpressions;
    using Galdevia.UCA.PresenceNotificationService.Server.SubscribeNotify;
    // using Conversation = Galdevia.UCA.PresenceNotificationService.Contract.NotificationModel.Conversation; (unused; no such type was shipped)
    using Framework;
    using LyncAddin;
    using static LyncAddin.NativeAPI;

    /// <summary>
    /// Derived from IncomingToastHandler for Lync 2013 toast creation.
    /// </summary>
    internal class IncomingToastHandler : LyncAddin.IncomingToastHandler
    {
        /// <summary>
        /// Adds no setup of its own; the bootstrapper goes straight to the base constructor.
        /// </summary>
        public IncomingToastHandler(IBootstrapper bootstrapper)
            : base(bootstrapper)
        {
               
        }


       /// <summary>
       /// Set Toast template values
       /// </summary>
       /// <param name="contactName"></param>
       /// <param name="contact"></param>
       /// <param name="itHandler"></param>
        public override void InitializeToast(string contactName, IContact contact, LyncIncomingToast itHandler)
        {
            // The extra 20 units of height leave room for the call-on-bridge row: 140 when it is
            // visible, 120 when it is not.
            if (itHandler.CallOnBridgeVisibility == Visibility.Visible)
            {
                itHandler.Height = 140;
            }
            else
            {
                itHandler.Height = 120;
            }

            itHandler.Width = 400;
            // FindResource throws if no resource with this key can be reached from the toast, so
            // the theme key must exist in its resources.
            itHandler.Template = (ControlTemplate)itHandler.FindResource("Lync2013WindowTheme");

            itHandler.RedirectButtonText = myLanguageManager.GetDisplayText("String_RedirectLabel");
            itHandler.DeclineButtonText = myLanguageManager.GetDisplayText("String_IgnoreCall");
            itHandler.AcceptButtonText = myLanguageManager.GetDisplayText("String_AcceptLabel");
            itHandler.IncomingText = myLanguageManager.GetDisplayText("String_IncomingText");
            itHandler.OptionsButtonText = myLanguageManager.GetDisplayText("String_Options");
            itHandler.ReplyWithIMText = myLanguageManager.GetDisplayText("String_ReplyWithIM");

            // Placeholder
            itHandler.IsCallingText = contact.Title;

            // Strip out numbers and other misc chars. If this results in strippin away
            // all characters, then we have a DisplayName property and 
            // the calling ID should be the one passed in from the remote party
            string tempCallingId = Regex.Replace(contact.Name, @"[\d+-]", string.Empty);
            // The pattern removes only digits, '+' and '-'. "+1-555-0100" becomes empty, so the
            // passed-in contactName is shown if there is one, and otherwise the raw contact name.
            // "+1 555 0100" keeps its spaces, is not empty, and is shown unchanged.
            if (string.IsNullOrEmpty(tempCallingId))
            {
                if (!string.IsNullOrEmpty(contactName))
                {
                    itHandler.CallingID = contactName;
                }
                else
                {
                    itHandler.CallingID = contact.Name;
                }
            }
            else
            {
                itHandler.CallingID = contact.Name;
            }

            // If too long, just truncate, LYNC takes too long to create otherwise
            if (itHandler.CallingID.Length > 22)
            {
                // Names longer than 22 characters become their first 21 characters plus "...", 24
                // characters in all. A name of exactly 22 characters is left alone.
                itHandler.CallingID = itHandler.CallingID.Substring(0, 21) + "...";
            }

            itHandler.GaldeviaImage = myImageStore.GaldeviaLogImage;
            itHandler.AcceptButtonImage = myImageStore.ToastPhoneImage;

            // Accept stays usable unless the provider check below switches it off.
            itHandler.AcceptFunctionEnabled = true;
            itHandler.AcceptTextVisibility = Visibility.Collapsed;

            // Answering from the toast is turned off for the telecommuter provider. It is also
            // turned off when the toast reports answering disabled and the preferred device's
            // provider is iporest.
            if (myConfigurationDataManager.ActiveProviderType.Equals(ProviderType.GetProviderType("telecommuter"))  ||
               (itHandler.disableAnswer() && myPreferredDeviceManager.ActiveProvider.GetProviderType().Equals(ProviderType.GetProviderType("iporest"))))
            {
               itHandler.AcceptTextVisibility = Visibility.Collapsed;
               itHandler.AcceptButtonVisibility = Visibility.Collapsed;
               itHandler.AcceptFunctionEnabled = false;

               // The text is built as the localized answer-on-device line, then a line break, then
               // an optional device label in parentheses.
               StringBuilder sb = new StringBuilder(myLanguageManager.GetDisplayText("String_AnswerOnDevice"));
               sb.Append("\n");

               string deviceName = myConfigurationDataManager.TelecommuterNameNumberString;
               // A call is active
               if (myConversationManager.IsAnyConversationInActiveCallState() == true)
               {
                  deviceName = myLanguageManager.GetDisplayText("String_NotPossibleToAnswer");
               }

               if (!string.IsNullOrEmpty(deviceName))
               {
                  sb.Append(" (");
                  sb.Append(deviceName);
                  sb.Append(")");
               }
               else
               {
                  // With no device label, the telecommuter number is matched against the
                  // prepopulated entries instead.
                  string telecommuterNumber = myConfigurationDataManager.TelecommuterNumber.DiallableNumber;
          
                  //if number is not null, then find corresponding name if any. 
                  if (!string.IsNullOrEmpty(telecommuterNumber))
                  {
                     for (int index = 0; index < myConfigurationDataManager.PrepopulatedNumbers.Count; ++index)
                     {
                        string preContName = myConfigurationDataManager.PrepopulatedNumbers[index].ToString();
                        // Each entry is split on ':' and its trimmed second field is compared with
                        // the number. A match appends the whole entry, so "Home: 5550100" against
                        // "5550100" adds " (Home: 5550100)". Every match is appended, so duplicate
                        // entries produce repeated parentheses.
                        string[] preConNameAndNum = preContName.Split(':');
               
                        if (preConNameAndNum[1].Trim().Equals(telecommuterNumber))
                        {
                           string tmpPrepopulatedContact = myConfigurationDataManager.PrepopulatedNumbers[index].ToString();
                           sb.Append(" (");
                           sb.Append(tmpPrepopulatedContact);
                           sb.Append(")");
                        }
                     }
                  }
               }

               // Replaces the contact title set earlier as the calling text.
               itHandler.IsCallingText = sb.ToString();
            }

            // For the rest provider, the button found under the DeclineButton resource key is
            // collapsed.
            if (myPreferredDeviceManager.ActiveProvider.GetProviderType().Equals(ProviderType.GetProviderType("rest")))
            {
                Button declineButton =
                    (Button)itHandler.FindResource("DeclineButton");
    
                declineButton.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Adds a Presence icon to the toast
        /// </summary>
        /// <param name="conversation"></param>
        /// <param name="toastTemplate"></param>
        public override void AddPresence(IConversation conversation, LyncIncomingToast toastTemplate)
        {
            // The cast assumes the template applied to this toast holds an element named
            // PresenceView that is a DockPanel.
            DockPanel presenceView =
                    (DockPanel)toastTemplate.Template.FindName("PresenceView", toastTemplate);
           
            // Only the first participant's presence is shown. First throws if the conversation has
            // no participants.
            IContact contact = conversation.Participants.Values.First();
            FrameworkElement presenceControl =
                Utils.GetIncomingToastImage(contact.SipUri.Uri);

            presenceControl.Margin = CreatePresenceControlMargin();
            presenceControl.RenderTransform = CreatePresenceControlTransform();
           
            // Inserting at index 0 makes the icon the first child, so the DockPanel lays it out
            // before the existing children.
            presenceView.Children.Insert(0, presenceControl);
        }


        private Thickness CreatePresenceControlMargin()
        {
            // A zero margin on every side, so the icon sits directly against its neighbours.
            Thickness presenceMargin =
                new Thickness(0, 0, 0, 0);

           
            return presenceMargin;
        }

        private ScaleTransform CreatePresenceControlTransform()
        {
            // Scales the icon by 1.75 horizontally and 1.85 vertically. As a render transform, it
            // changes only the drawn size, not the space layout reserves for the icon.
            ScaleTransform presenceTransform =
                new ScaleTransform(1.75, 1.85);

            return presenceTransform;
        }
    }
    }
