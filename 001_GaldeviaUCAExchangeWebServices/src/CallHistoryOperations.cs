/*
 * Creates call history entries as email items in the user's Exchange mailbox through EWS. The
 * constructor resolves the target folders up front: the default conversation history folder for
 * every call, and either Inbox or that same folder for missed calls. It throws if the history
 * folder cannot be found. InitializeTemplates must then load the HTML templates and brand image
 * before CreateCallHistoryItem is used, because each item's body and inline image come from
 * TemplateOperations. CreateCallHistoryItem builds one EmailMessage per call, fills in sender,
 * recipients, body, attachment and MAPI extended properties, and saves it to the chosen folder.
 */
using Galdevia.UCA.Logger;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;
using System.Text;

namespace Galdevia.UCA.ExchangeWebServices
{
    /// <summary>
    /// This class is responsible for CallHistory and MissedCall operations
    /// </summary>
    internal class CallHistoryOperations
    {
        private const string LOGTAG = "CallHistoryOperations: ";

        /// <summary>
        /// Named MAPI properties in the public strings set. The GUID suffix is part of the property
        /// name, so any change to the string addresses a different property.
        /// </summary>
        private static ExtendedPropertyDefinition Direction = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings,
                                                                                             "Direction.{2DA4DF04-920D-4b0b-A1D7-5FC9D21857FE}",
                                                                                             MapiPropertyType.IntegerArray);
        private static ExtendedPropertyDefinition Modalities = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings,
                                                                                              "Modalities.{0885EA21-B7A5-4050-BFDB-AD46DE1D6A87}",
                                                                                              MapiPropertyType.IntegerArray);
        /// <summary>
        /// Tagged property identified by a numeric id rather than a name. SetExtendedProperties
        /// writes it on every item.
        /// </summary>
        private static ExtendedPropertyDefinition SentMsgFlag = new ExtendedPropertyDefinition(0xE07,
                                                                                               MapiPropertyType.IntegerArray);

        private static ExtendedPropertyDefinition RemoteParty = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings,
                                                                                               "RemoteParty.{664AD731-19D0-4344-93FD-682FE0440D95}",
                                                                                               MapiPropertyType.StringArray);
        private static ExtendedPropertyDefinition HistoryInfo = new ExtendedPropertyDefinition(DefaultExtendedPropertySet.PublicStrings,
                                                                                               "HistoryInfo.{553F3F08-FC28-41db-859E-63457407F806}",
                                                                                               MapiPropertyType.StringArray);

        /// <summary>
        /// Missed calls are saved with MISSED_VOICE; all other calls are saved with VOICE.
        /// </summary>
        private const string VOICE = "IPM.Note.Microsoft.Conversation.Voice";
        private const string MISSED_VOICE = "IPM.Note.Microsoft.Missed.Voice";

        private ExchangeService exchService;
        private ILogger logger;
        private FolderOperations folderOperations;
        private TemplateOperations templateOperations;
        /// <summary>
        /// Address of the logged-in user. It is the fallback sender, and it is added as a recipient
        /// of every item.
        /// </summary>
        private string emailAddress;        

        /// <summary>
        /// Both folders are resolved once in the constructor. missedCallsFolder may be the very
        /// same object as chFolder.
        /// </summary>
        private Folder chFolder;
        private Folder missedCallsFolder;

        /// <summary>
        /// Gets the display name for the call history folder.
        /// </summary>
        /// <value>
        /// The default call history folder.
        /// </value>
        internal string DefaultCallHistoryFolder
        {
            get;
            private set;
        }

        /// <summary>
        /// ctor
        /// </summary>
        /// <param name="version">Exchange Server version</param>
        /// <param name="service"> Exchange Service</param>
        /// <param name="logger">To write logs</param>
        /// <param name="emailAddress">Of the logged in user</param>
        /// <param name="missedCallsToInbox">True to write missed call to inbox</param>
        /// <exception cref="System.ArgumentException">If email is null or empty</exception>
        internal CallHistoryOperations(ExchangeVersion version, ExchangeService service, ILogger logger,
            string emailAddress, bool missedCallsToInbox)
        {
            // Checked before any Exchange lookup, so an unusable address fails without a server
            // round trip.
            if (string.IsNullOrEmpty(emailAddress))
                throw new ArgumentException("Email cannot be empty or null");

            this.exchService = service;
            this.logger = logger;
            this.emailAddress = emailAddress;

            folderOperations = new FolderOperations(service, logger);

            // Find default call history folder first to throw exception faster,
            // as this is most likely going to be thrown
            chFolder = folderOperations.FindDefaultConversationHistoryFolder(version);

            // We cannot save call history without a folder
            if (chFolder == null)
            {
                logger.Write(System.Diagnostics.TraceEventType.Information, LOGTAG + "Default Call History folder not found");
                DefaultCallHistoryFolder = string.Empty;
                throw new NoDefaultCallHistoryFolderException("Default Call History folder not found");
            }

            DefaultCallHistoryFolder = chFolder.DisplayName;

            logger.Write(System.Diagnostics.TraceEventType.Information,
                LOGTAG + "Found default folder: " + DefaultCallHistoryFolder);


            // Select the missed calls folder
            if (missedCallsToInbox)
            {
                logger.Write(System.Diagnostics.TraceEventType.Information,
                    LOGTAG + "Missed calls will be written to Inbox folder ");

                missedCallsFolder = folderOperations.FindFolder(Microsoft.Exchange.WebServices.Data.WellKnownFolderName.Inbox);

                if (missedCallsFolder == null)
                {
                    logger.Write(System.Diagnostics.TraceEventType.Information,
                        LOGTAG + "Cannot write missed calls to Inbox, will instead use default call history folder ");
                    missedCallsFolder = chFolder;
                }
            }
            else
            {
                logger.Write(System.Diagnostics.TraceEventType.Information,
                    LOGTAG + "Missed calls will be written to default call history folder ");
                missedCallsFolder = chFolder;
            }

            // Created without templates. InitializeTemplates must run before
            // CreateCallHistoryItem; otherwise GetHtmlString and SetBrandingImage work on unset
            // template fields.
            templateOperations = new TemplateOperations(logger);
        }

        /// <summary>
        /// Initializes templates
        /// </summary>
        /// <exception cref="TemplateErrorException">Can be thrown due to templates files being modified/removed/not found</exception>
        internal void InitializeTemplates(ICallHistoryLocalizedText lText)
        {
            // Failures surface as TemplateErrorException from TemplateOperations, and this wrapper
            // adds no handling of its own.
            templateOperations.InitializeTemplates(lText);
        }

        /// <summary>
        /// Exported in ICallHistoryProvider
        /// </summary>
        /// <param name="data">Call History data that contains Modalities, RemoteUsers, DateTime, etc</param>
        internal void CreateCallHistoryItem(ICallHistoryData data)
        {
            // A null argument is logged at verbose level and ignored rather than thrown, so the
            // caller gets no sign that nothing was saved.
            if (data == null)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "CreateCallHistoryItem Data or Text is null");
                return;
            }

            // Only EWS local and remote exceptions are caught and logged. Any other exception
            // propagates to the caller, such as a NullReferenceException raised when templates
            // were never initialized.
            try
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "CreateCallHistoryItem " + data);

                EmailMessage message = new EmailMessage(exchService);

                //Set to missed call folder
                Folder folder;
                // Missed calls are forced to unread and go to missedCallsFolder, which may be
                // Inbox. All other calls go to the history folder with the read state left at its
                // default.
                if (data.Missed)
                {
                    message.ItemClass = MISSED_VOICE;
                    message.IsRead = false;
                    folder = missedCallsFolder;
                }
                else
                {
                    message.ItemClass = VOICE;
                    folder = chFolder;
                }
                message.Subject = data.Subject;

                // Each helper fills a separate part of the same unsaved message. Nothing reaches
                // the server until Save is called with the selected folder's id.
                SetFromField(message, data);
                SetToList(message, data);
                SetBody(message, data);
                SetBrandingImage(message);
                SetExtendedProperties(message, data);

                //Save the message in the selected folder
                message.Save(folder.Id);
            }
            catch (ServiceLocalException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose, 
                    LOGTAG + "CreateCallHistoryItem ServiceLocalException: " + ex.Message);
            }
            catch (ServiceRemoteException ex)
            {
                logger.Write(System.Diagnostics.TraceEventType.Verbose,
                    LOGTAG + "CreateCallHistoryItem ServiceLocalException: " + ex.Message);
            }
        }

        /// <summary>
        /// Sets properties
        /// </summary>
        private void SetExtendedProperties(EmailMessage message, ICallHistoryData data)
        {
            // Direction is 1 for incoming calls and 2 for outgoing calls. Modalities is set to 2
            // whatever the data says.
            message.SetExtendedProperty(Direction, data.Incoming ? 1 : 2);
            message.SetExtendedProperty(Modalities, 2);
            message.SetExtendedProperty(SentMsgFlag, "1");
            
            // Joins the SIP URIs of the remote users with ';' and skips users without one. For
            // users with sip:a, sip:b and a third with none, the result is sip:a;sip:b.
            var sre = new StringBuilder();

            if (data.RemoteUsers != null)
            {
                foreach (ICallHistoryRemoteUser user in data.RemoteUsers)
                    if (!string.IsNullOrEmpty(user.SipURI))
                    {
                        if (sre.Length != 0) sre.Append(";");
                        sre.Append(user.SipURI);
                    }
            }

            // With no SIP URI at all, both properties are left unset rather than written empty.
            // Otherwise the same joined string goes into RemoteParty and HistoryInfo.
            if (sre.Length > 0)
            {
                message.SetExtendedProperty(RemoteParty, sre.ToString());
                message.SetExtendedProperty(HistoryInfo, sre.ToString());
            }

        }


        /// <summary>
        /// Set the receivers of the email
        /// </summary>
        /// <param name="message"></param>
        /// <param name="data"></param>
        private void SetToList(EmailMessage message, ICallHistoryData data)
        {
            // Each remote user adds at most one recipient, taken from the first non-empty value
            // among Email, DiallableNumber and Name. A number or name is used as-is as an SMTP
            // address, and users with none of the three are skipped.
            IList<ICallHistoryRemoteUser> users = data.RemoteUsers;

            if (users != null)
            {
                foreach (ICallHistoryRemoteUser user in users)
                {
                    if (!string.IsNullOrEmpty(user.Email))
                    {
                        message.ToRecipients.Add(user.Email);
                    }
                    else if (!string.IsNullOrEmpty(user.DiallableNumber))
                    {
                        message.ToRecipients.Add(new EmailAddress(user.DiallableNumber, user.DiallableNumber, "SMTP"));
                    }
                    else if (!string.IsNullOrEmpty(user.Name))
                    {
                        message.ToRecipients.Add(new EmailAddress(user.Name, user.Name, "SMTP"));
                    }
                }
            }

            // The logged-in user is appended last on every call, so the recipient list is never
            // empty, even with no remote users.
            message.ToRecipients.Add(emailAddress);
        }

        /// <summary>
        /// Set from address
        /// </summary>
        /// <param name="message"></param>
        /// <param name="data"></param>
        private void SetFromField(EmailMessage message, ICallHistoryData data)
        {
            // Only incoming calls take a remote sender, and only from the first remote user, using
            // the same Email, number, name precedence as SetToList. Later users are not consulted,
            // even when the first one has no usable field.
            EmailAddress emailAdd = null;

            //Set who made the call as the from address
            if (data.Incoming)
            {
                IList<ICallHistoryRemoteUser> users = data.RemoteUsers;
                if (users != null && users.Count > 0)
                {
                    ICallHistoryRemoteUser user = users[0];

                    if (!string.IsNullOrEmpty(user.Email))
                    {
                        emailAdd = new EmailAddress(user.Email);
                    }
                    else if (!string.IsNullOrEmpty(user.DiallableNumber))
                    {
                        emailAdd = new EmailAddress(user.DiallableNumber, user.DiallableNumber, "SMTP");
                    }
                    else if (!string.IsNullOrEmpty(user.Name))
                    {
                        emailAdd = new EmailAddress(user.Name, user.Name, "SMTP");
                    }
                }
            }

            // Outgoing calls, an empty or null user list, and a first user with no usable field
            // all fall back to the logged-in user as sender.
            if (emailAdd == null)
            {
                emailAdd = new EmailAddress(emailAddress);
            }

            message.From = emailAdd;
        }

        /// <summary>
        /// Set email body in Html
        /// </summary>
        /// <param name="message"></param>
        /// <param name="data"></param>
        private void SetBody(EmailMessage message, ICallHistoryData data)
        {
            // The HTML comes from GetHtmlString, which relies on the header and body templates
            // loaded by InitializeTemplates.
            message.Body = new MessageBody(BodyType.HTML, templateOperations.GetHtmlString(data));
        }

        /// <summary>
        /// Branding
        /// </summary>
        /// <param name="message"></param>
        private void SetBrandingImage(EmailMessage message)
        {
            // The message is new, so the brand file is attachment 0. Marking it inline with a
            // ContentId equal to the file name lets the HTML body refer to it by cid instead of
            // showing it as a separate attachment.
            message.Attachments.AddFileAttachment(TemplateOperations.BRANDFILE, templateOperations.BrandImage);
            message.Attachments[0].IsInline = true;
            message.Attachments[0].ContentId = TemplateOperations.BRANDFILE;
        }
    }
}
