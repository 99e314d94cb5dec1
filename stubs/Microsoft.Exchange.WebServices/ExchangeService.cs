// Stands in for the EWS Managed API's ExchangeService, ExchangeVersion and service exceptions
// (Microsoft.Exchange.WebServices.Data). The Exchange server itself is ExchangeServer: mailboxes kept in memory.
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Exchange.WebServices.Autodiscover;

namespace Microsoft.Exchange.WebServices.Data
{
    /// <summary>Exchange versions the client asks for (in ascending order).</summary>
    public enum ExchangeVersion
    {
        Exchange2010_SP1,
        Exchange2013
    }

    /// <summary>Error raised on the client side (no server reached, bad call).</summary>
    public class ServiceLocalException : Exception
    {
        public ServiceLocalException(string message) : base(message) { }
    }

    /// <summary>Error answered by the server.</summary>
    public class ServiceRemoteException : Exception
    {
        public ServiceRemoteException(string message) : base(message) { }
    }

    /// <summary>A binding to one mailbox on the Exchange server, found by autodiscover.</summary>
    public class ExchangeService
    {
        public ExchangeService(ExchangeVersion requestedServerVersion)
        {
            RequestedServerVersion = requestedServerVersion;
        }

        public ExchangeVersion RequestedServerVersion { get; private set; }

        public bool UseDefaultCredentials { get; set; }

        internal Mailbox Mailbox { get; private set; }

        /// <summary>Finds the EWS endpoint of the mailbox of the given address.</summary>
        public void AutodiscoverUrl(string emailAddress, AutodiscoverRedirectionUrlValidationCallback validateRedirectionUrlCallback)
        {
            Mailbox mailbox = ExchangeServer.FindMailbox(emailAddress);
            if (mailbox == null)
            {
                throw new ServiceLocalException("The Autodiscover service couldn't be located.");
            }
            Mailbox = mailbox;
        }

        /// <summary>Finds the child folders of a well-known folder, one page of the view at a time.</summary>
        public FindFoldersResults FindFolders(WellKnownFolderName parentFolderName, FolderView view)
        {
            StoredFolder parent = CheckMailbox().GetWellKnownFolder(parentFolderName);
            List<StoredFolder> children = Mailbox.Folders.Where(f => f.ParentId == parent.Id).ToList();

            var results = new FindFoldersResults();
            foreach (StoredFolder child in children.Skip(view.Offset).Take(view.PageSize))
            {
                results.Folders.Add(new Folder(this, child));
            }
            results.MoreAvailable = view.Offset + view.PageSize < children.Count;
            return results;
        }

        internal Mailbox CheckMailbox()
        {
            if (Mailbox == null)
            {
                throw new ServiceLocalException("The Url property on the ExchangeService object must be set.");
            }
            if (RequestedServerVersion > Mailbox.Version)
            {
                throw new ServiceRemoteException("The specified server version is invalid.");
            }
            return Mailbox;
        }
    }

    /// <summary>
    /// Not part of EWS: the Exchange server, holding its mailboxes in memory.
    /// </summary>
    public static class ExchangeServer
    {
        private static readonly Dictionary<string, Mailbox> mailboxes = new Dictionary<string, Mailbox>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Creates a mailbox with the well-known folders of its version.</summary>
        /// <param name="conversationHistoryName">display name of the Conversation History folder (Exchange 2013), as localized</param>
        public static Mailbox AddMailbox(string emailAddress, ExchangeVersion version, string conversationHistoryName = "Conversation History")
        {
            var mailbox = new Mailbox(emailAddress, version, conversationHistoryName);
            lock (mailboxes)
            {
                mailboxes[emailAddress] = mailbox;
            }
            return mailbox;
        }

        internal static Mailbox FindMailbox(string emailAddress)
        {
            lock (mailboxes)
            {
                Mailbox mailbox;
                return emailAddress != null && mailboxes.TryGetValue(emailAddress, out mailbox) ? mailbox : null;
            }
        }
    }

    /// <summary>Not part of EWS: one mailbox on the in-memory server.</summary>
    public class Mailbox
    {
        internal readonly List<StoredFolder> Folders = new List<StoredFolder>();

        internal Mailbox(string emailAddress, ExchangeVersion version, string conversationHistoryName)
        {
            EmailAddress = emailAddress;
            Version = version;
            StoredFolder root = AddFolder(null, "Top of Information Store", "IPF.Note", WellKnownFolderName.MsgFolderRoot);
            AddFolder(root.Id, "Inbox", "IPF.Note", WellKnownFolderName.Inbox);
            if (version >= ExchangeVersion.Exchange2013)
            {
                AddFolder(root.Id, conversationHistoryName, "IPF.Note.Microsoft.Conversation", WellKnownFolderName.ConversationHistory);
            }
        }

        public string EmailAddress { get; private set; }

        public ExchangeVersion Version { get; private set; }

        internal StoredFolder AddFolder(FolderId parentId, string displayName, string folderClass, WellKnownFolderName? wellKnownName)
        {
            var folder = new StoredFolder
            {
                Id = new FolderId(Guid.NewGuid().ToString("N")),
                ParentId = parentId,
                DisplayName = displayName,
                FolderClass = folderClass,
                WellKnownName = wellKnownName
            };
            Folders.Add(folder);
            return folder;
        }

        internal StoredFolder GetWellKnownFolder(WellKnownFolderName name)
        {
            StoredFolder folder = Folders.FirstOrDefault(f => f.WellKnownName == name);
            if (folder == null)
            {
                throw new ServiceRemoteException("The specified folder could not be found in the store.");
            }
            return folder;
        }

        internal StoredFolder GetFolder(FolderId id)
        {
            StoredFolder folder = Folders.FirstOrDefault(f => id != null && f.Id.UniqueId == id.UniqueId);
            if (folder == null)
            {
                throw new ServiceRemoteException("The specified folder could not be found in the store.");
            }
            return folder;
        }
    }

    /// <summary>A folder as the server keeps it, with its items.</summary>
    internal class StoredFolder
    {
        public FolderId Id;
        public FolderId ParentId;
        public string DisplayName;
        public string FolderClass;
        public WellKnownFolderName? WellKnownName;
        public readonly List<Item> Items = new List<Item>();
    }
}
