namespace Microsoft.Office.Interop.Outlook
{
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    /// <summary>
    /// Specifies the importance of an item.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlImportance")]
    public enum OlImportance
    {
        
        /// <summary>
        /// The item is of low importance.
        /// </summary>
        olImportanceLow = 0,
        
        /// <summary>
        /// The item is of normal importance.
        /// </summary>
        olImportanceNormal = 1,
        
        /// <summary>
        /// The item is of high importance.
        /// </summary>
        olImportanceHigh = 2,
    }
    
    /// <summary>
    /// Specifies the type of an item.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlItemType")]
    public enum OlItemType
    {
        
        /// <summary>
        /// Specifies a Mail item.
        /// </summary>
        olMailItem = 0,
        
        /// <summary>
        /// Specifies an appointment item.
        /// </summary>
        olAppointmentItem = 1,
        
        /// <summary>
        /// Specifies a Contact item.
        /// </summary>
        olContactItem = 2,
        
        /// <summary>
        /// Specifies a Task item.
        /// </summary>
        olTaskItem = 3,
        
        /// <summary>
        /// Specifies a Journal item.
        /// </summary>
        olJournalItem = 4,
        
        /// <summary>
        /// Specifies a Note item.
        /// </summary>
        olNoteItem = 5,
        
        /// <summary>
        /// Specifies a Post item.
        /// </summary>
        olPostItem = 6,
        
        /// <summary>
        /// Specifies a Distribution list.
        /// </summary>
        olDistributionListItem = 7,
        
        /// <summary>
        /// Specifies an SMS item.
        /// </summary>
        olMobileItemSMS = 11,
        
        /// <summary>
        /// Specifies an MMS item.
        /// </summary>
        olMobileItemMMS = 12,
    }

    /// <summary>
    /// Contains a set of Attachment objects that represent the attachments in an item.
    /// </summary>
    [Guid("0006303C-0000-0000-C000-000000000046")]
    [TypeIdentifier()]
    [DefaultMember("Item")]
    [ComImport()]
    public interface Attachments : System.Collections.IEnumerable
    {
        /// <summary>
        /// Creates a new attachment in an Attachments collection.
        /// </summary>
        /// <param name="Source">A parameter of type Variant that must refer to either the path and file name for an existing file or an Outlook item. If a file path is specified, the file is copied to the Outlook database (stored in item.Body.rtf). If an Outlook item is specified, that item is embedded in the database, either as an OLE item (if Type is olEmbeddeditem) or as a message item.</param>
        /// <param name="Type">An optional parameter of type Variant that is used when copying an Outlook item. If this parameter is not specified, the default for attachment Type is olByValue. However, the default value is always olEmbeditem, if an .oft file is specified.</param>
        /// <param name="Position">An optional parameter of type Variant that is used to specify the location to display the attachment. The default value is that the attachment appears at the end of the body text.</param>
        /// <param name="DisplayName">An optional parameter of type Variant that is used to specify the subject of the attachment. The default value is that the filename is used.</param>
        /// <returns>Returns an Attachment object.</returns>
        [DispId(101)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Attachment Add([In, MarshalAs(UnmanagedType.Struct)] object Source, [In, MarshalAs(UnmanagedType.Struct)] [Optional] object Type, [In, MarshalAs(UnmanagedType.Struct)] [Optional] object Position, [In, MarshalAs(UnmanagedType.Struct)] [Optional] object DisplayName);
    }

    /// <summary>
    /// Represents a mail message.
    /// </summary>
    [ComImport()]
    [TypeIdentifier()]
    [Guid("00063034-0000-0000-C000-000000000046")]
    public interface _MailItem
    {
        
        /// <summary>
        /// The attachments of the message.
        /// </summary>
        Attachments Attachments
        {
            [DispId(63509)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        
        /// <summary>
        /// The clear-text body of the message.
        /// </summary>
        string Body
        {
            [DispId(37120)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(37120)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// The importance of the message.
        /// </summary>
        OlImportance Importance
        {
            [DispId(23)]
            get;
            [DispId(23)]
            [param: In]
            set;
        }
        
        /// <summary>
        /// The subject of the message.
        /// </summary>
        string Subject
        {
            [DispId(55)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(55)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// Displays the form associated with the Inspector or the current item.
        /// </summary>
        /// <param name="Modal">An optional parameter that specifies whether the previous window is modal (OlModal.olModal) or modeless (OlModal.olModeless). The default value is OlModal.olModeless.</param>
        [DispId(61606)]
        void Display([In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Modal);
        
        /// <summary>
        /// The semicolon-delimited list of display names for the To recipients.
        /// </summary>
        string To
        {
            [DispId(3588)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(3588)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }

    /// <summary>
    /// Represents an abstract root object for any data source.
    /// </summary>
    [ComImport()]
    [TypeIdentifier()]
    [Guid("00063002-0000-0000-C000-000000000046")]
    public interface _NameSpace
    {
        
        /// <summary>
        /// Logs you on to a MAPI session. Use the Logon method if you are not using an Outlook folder or item as an entry-point into the Outlook object model. Performs the same function as the Logon method in MAPI.
        /// </summary>
        /// <param name="Profile">An optional parameter of type Variant that specifies the profile you want to use.</param>
        /// <param name="Password">An optional parameter of type Variant that specifies the password used to establish the security for Outlook data.</param>
        /// <param name="ShowDialog">An optional parameter of type Variant that specifies whether a profile dialog should be shown to the user. If True, a Choose Identity dialog box appears, prompting the user to select a profile. If False, no dialog appears (this is the default).</param>
        /// <param name="NewSession">An optional parameter of type Variant that specifies whether the Logon method should share an existing session or open a new session. If False (or if no parameter values are supplied), the Logon method attempts to share an existing MAPI session. If it completes successfully, the new Session object reuses the existing session. If True, the Logon method closes any currently open sessions and opens a new session. All Session, Folder, and Item objects  become unavailable at this time.</param>
        [DispId(8453)]
        void Logon([In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Profile, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object Password, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object ShowDialog, [In] [Optional] [MarshalAs(UnmanagedType.Struct)] object NewSession);
    }

}
