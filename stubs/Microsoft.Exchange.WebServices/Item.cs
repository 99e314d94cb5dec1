// Stands in for the EWS Managed API's item types (Microsoft.Exchange.WebServices.Data): Item, EmailMessage, EmailAddress,
// MessageBody, attachments, extended properties, ItemView and FindItemsResults. Saving puts a copy of the item into a folder
// of ExchangeServer's mailbox, where Folder.FindItems finds it again.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum BodyType
    {
        HTML,
        Text
    }

    public enum DefaultExtendedPropertySet
    {
        PublicStrings
    }

    public enum MapiPropertyType
    {
        IntegerArray,
        StringArray
    }

    /// <summary>A named (property set + name) or tagged MAPI property.</summary>
    public class ExtendedPropertyDefinition : PropertyDefinitionBase
    {
        public ExtendedPropertyDefinition(DefaultExtendedPropertySet propertySet, string name, MapiPropertyType mapiType)
        {
            PropertySet = propertySet;
            Name = name;
            MapiType = mapiType;
        }

        public ExtendedPropertyDefinition(int tag, MapiPropertyType mapiType)
        {
            Tag = tag;
            MapiType = mapiType;
        }

        public DefaultExtendedPropertySet? PropertySet { get; private set; }

        public string Name { get; private set; }

        public int? Tag { get; private set; }

        public MapiPropertyType MapiType { get; private set; }

        internal string Key
        {
            get { return PropertySet + "|" + Name + "|" + Tag + "|" + MapiType; }
        }
    }

    public class EmailAddress
    {
        public EmailAddress(string smtpAddress)
        {
            Address = smtpAddress;
            RoutingType = "SMTP";
        }

        public EmailAddress(string name, string address, string routingType)
        {
            Name = name;
            Address = address;
            RoutingType = routingType;
        }

        public string Name { get; set; }

        public string Address { get; set; }

        public string RoutingType { get; set; }
    }

    public class EmailAddressCollection : List<EmailAddress>
    {
        public EmailAddress Add(string smtpAddress)
        {
            var address = new EmailAddress(smtpAddress);
            Add(address);
            return address;
        }
    }

    public class MessageBody
    {
        public MessageBody(BodyType bodyType, string text)
        {
            BodyType = bodyType;
            Text = text;
        }

        public BodyType BodyType { get; set; }

        public string Text { get; set; }
    }

    public class Attachment
    {
        public string Name { get; set; }

        public bool IsInline { get; set; }

        public string ContentId { get; set; }
    }

    public class FileAttachment : Attachment
    {
        public byte[] Content { get; internal set; }
    }

    public class AttachmentCollection : List<Attachment>
    {
        public FileAttachment AddFileAttachment(string name, byte[] content)
        {
            var attachment = new FileAttachment { Name = name, Content = content };
            Add(attachment);
            return attachment;
        }
    }

    /// <summary>A mailbox item.</summary>
    public class Item
    {
        private readonly ExchangeService service;
        private Dictionary<string, object> extendedProperties = new Dictionary<string, object>();

        public Item(ExchangeService service)
        {
            this.service = service;
            ItemClass = "IPM.Note";
            Attachments = new AttachmentCollection();
        }

        public string ItemClass { get; set; }

        public string Subject { get; set; }

        public MessageBody Body { get; set; }

        public AttachmentCollection Attachments { get; private set; }

        public void SetExtendedProperty(ExtendedPropertyDefinition extendedPropertyDefinition, object value)
        {
            extendedProperties[extendedPropertyDefinition.Key] = value;
        }

        /// <summary>Reads an extended property; false when the item does not have it.</summary>
        public bool TryGetProperty<T>(ExtendedPropertyDefinition propertyDefinition, out T value)
        {
            object obj;
            bool found = extendedProperties.TryGetValue(propertyDefinition.Key, out obj);
            value = found ? (T)Convert.ChangeType(obj, typeof(T)) : default(T);
            return found;
        }

        /// <summary>Saves a copy of this new item into the given folder of the mailbox.</summary>
        public void Save(FolderId parentFolderId)
        {
            // Unlike the EWS API, which gives the saved item an ID and refuses to create it a
            // second time, this stub gives the item no ID, so each call stores one more copy in
            // the folder.
            StoredFolder folder = service.CheckMailbox().GetFolder(parentFolderId);
            // MemberwiseClone copies references, so the stored copy shares Body, Attachments and,
            // for an EmailMessage, From and ToRecipients with this object; changes made to them
            // after Save still show in the mailbox, unlike with a server, whose copy stays as
            // saved.
            Item copy = (Item)MemberwiseClone();
            copy.extendedProperties = new Dictionary<string, object>(extendedProperties);
            copy.OnSaved();
            folder.Items.Add(copy);
        }

        /// <summary>Server defaults of a newly stored item.</summary>
        internal virtual void OnSaved()
        {
        }
    }

    public class EmailMessage : Item
    {
        private bool? isRead;

        public EmailMessage(ExchangeService service) : base(service)
        {
            ToRecipients = new EmailAddressCollection();
        }

        public bool IsRead
        {
            get { return isRead ?? false; }
            set { isRead = value; }
        }

        public EmailAddress From { get; set; }

        public EmailAddressCollection ToRecipients { get; private set; }

        /// <summary>Items created in a folder are read unless the client says otherwise.</summary>
        internal override void OnSaved()
        {
            isRead = isRead ?? true;
        }
    }

    /// <summary>Page of an item search.</summary>
    public class ItemView
    {
        public ItemView(int pageSize)
        {
            PageSize = pageSize;
        }

        public int PageSize { get; set; }

        public int Offset { get; set; }
    }

    public class FindItemsResults<TItem> : IEnumerable<TItem> where TItem : Item
    {
        internal readonly List<TItem> Items = new List<TItem>();

        public bool MoreAvailable { get; internal set; }

        public IEnumerator<TItem> GetEnumerator()
        {
            return Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
