// Stands in for the EWS Managed API's folder types (Microsoft.Exchange.WebServices.Data): Folder, FolderId,
// WellKnownFolderName, FolderView, PropertySet, FolderSchema, FindFoldersResults. They work on ExchangeServer's mailboxes.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum WellKnownFolderName
    {
        MsgFolderRoot,
        Inbox,
        ConversationHistory
    }

    public enum FolderTraversal
    {
        Shallow
    }

    public enum BasePropertySet
    {
        IdOnly
    }

    public class FolderId
    {
        public FolderId(string uniqueId)
        {
            UniqueId = uniqueId;
        }

        public string UniqueId { get; private set; }
    }

    public class PropertyDefinitionBase
    {
    }

    public class PropertyDefinition : PropertyDefinitionBase
    {
        internal PropertyDefinition(string name)
        {
            Name = name;
        }

        public string Name { get; private set; }
    }

    public static class FolderSchema
    {
        public static readonly PropertyDefinition DisplayName = new PropertyDefinition("DisplayName");
        public static readonly PropertyDefinition FolderClass = new PropertyDefinition("FolderClass");
    }

    public class PropertySet : List<PropertyDefinitionBase>
    {
        public PropertySet(BasePropertySet basePropertySet)
        {
            BasePropertySet = basePropertySet;
        }

        public BasePropertySet BasePropertySet { get; private set; }
    }

    /// <summary>Page of a folder search.</summary>
    public class FolderView
    {
        public FolderView(int pageSize, int offset)
        {
            PageSize = pageSize;
            Offset = offset;
        }

        public int PageSize { get; set; }

        public int Offset { get; set; }

        public PropertySet PropertySet { get; set; }

        public FolderTraversal Traversal { get; set; }
    }

    public class FindFoldersResults : IEnumerable<Folder>
    {
        internal readonly List<Folder> Folders = new List<Folder>();

        public bool MoreAvailable { get; internal set; }

        public IEnumerator<Folder> GetEnumerator()
        {
            return Folders.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>A mailbox folder: a client-side copy of the one the server keeps.</summary>
    public class Folder
    {
        private readonly ExchangeService service;

        public Folder(ExchangeService service)
        {
            this.service = service;
        }

        internal Folder(ExchangeService service, StoredFolder stored) : this(service)
        {
            CopyFrom(stored);
        }

        public FolderId Id { get; private set; }

        public string DisplayName { get; set; }

        public string FolderClass { get; set; }

        /// <summary>Binds to a well-known folder of the service's mailbox.</summary>
        public static Folder Bind(ExchangeService service, WellKnownFolderName name)
        {
            return new Folder(service, service.CheckMailbox().GetWellKnownFolder(name));
        }

        /// <summary>Reloads the folder's properties from the server.</summary>
        public void Load()
        {
            CopyFrom(service.CheckMailbox().GetFolder(Id));
        }

        /// <summary>Creates this new folder under a well-known folder.</summary>
        public void Save(WellKnownFolderName parentFolderName)
        {
            if (Id != null)
            {
                throw new ServiceLocalException("This operation can't be performed because this service object already has an ID.");
            }
            Mailbox mailbox = service.CheckMailbox();
            Id = mailbox.AddFolder(mailbox.GetWellKnownFolder(parentFolderName).Id, DisplayName, FolderClass, null).Id;
        }

        /// <summary>Finds the items in this folder, one page of the view at a time.</summary>
        public FindItemsResults<Item> FindItems(ItemView view)
        {
            List<Item> items = service.CheckMailbox().GetFolder(Id).Items;
            var results = new FindItemsResults<Item>();
            // The page holds the stored item objects themselves with every property set, Body
            // included, whereas the EWS FindItems returns new objects without the body, which
            // needs a separate load, so reading Body on a result works here but not against a
            // server.
            results.Items.AddRange(items.Skip(view.Offset).Take(view.PageSize));
            results.MoreAvailable = view.Offset + view.PageSize < items.Count;
            return results;
        }

        private void CopyFrom(StoredFolder stored)
        {
            Id = stored.Id;
            DisplayName = stored.DisplayName;
            FolderClass = stored.FolderClass;
        }
    }
}
