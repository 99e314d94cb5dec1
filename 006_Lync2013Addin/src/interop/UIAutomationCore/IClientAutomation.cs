/*
 * Declares COM interop definitions for part of the native UI Automation client API: a cache
 * request, elements and element arrays, event handler callbacks and the enumerations they take.
 * Each interface is IUnknown-based, so declared members must follow the native vtable order
 * exactly. The _VtblGap placeholders hold the slots of members not declared here. FindFirst and
 * FindAll take a TreeScope and return one element or an array read through Length and GetElement.
 */
using System;
using System.Runtime.InteropServices;

namespace interop.UIAutomationCore
{
    [ComImport,
    Guid("B32A92B5-BC25-4078-9C08-D7EE95C48E03"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    TypeIdentifier]
    public interface IUIAutomationCacheRequest
    {
        void AddProperty([In] int propertyId);
        /// <summary>
        /// Placeholder keeps the TreeScope accessors at their native slots; removing or reordering
        /// it shifts every later call to the wrong method.
        /// </summary>
        void _VtblGap1_2();
        TreeScope TreeScope { get; [param: In] set; }
        void _VtblGap2_2();
        AutomationElementMode AutomationElementMode { get; [param: In] set; }
    }

    [ComImport, Guid("D22108AA-8AC5-49A5-837B-37BBB3D7591E"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface IUIAutomationElement
    {
        void _VtblGap1_1();

        int[] GetRuntimeId();

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement FindFirst([In] TreeScope scope, [In, MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition condition);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElementArray FindAll([In] TreeScope scope, [In, MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition condition);

        void _VtblGap2_5();

        /// <summary>
        /// The VARIANT result comes back as an object, and it holds a value only for properties
        /// added beforehand with AddProperty on the cache request.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCachedPropertyValue([In] int propertyId);

        void _VtblGap3_10();

        string CurrentName
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    [ComImport, Guid("14314595-B4BC-4055-95F2-58F2E42C9855"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown), TypeIdentifier]
    public interface IUIAutomationElementArray
    {
        int Length { get; }

        /// <summary>
        /// Valid indexes run from zero to Length minus one.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement GetElement([In]int index);
    }

    [ComImport,
    Guid("146C3C17-F12E-4E22-8C27-F894B9B79C69"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    TypeIdentifier
    ]
    public interface IUIAutomationEventHandler
    {
        void HandleAutomationEvent([In, MarshalAs(UnmanagedType.Interface)]IUIAutomationElement sender, [In] int eventId);
    }

    [ComImport,
    Guid("E81D1B4E-11C5-42F8-9754-E7036C79F054"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
    TypeIdentifier
    ]
    public interface IUIAutomationStructureChangedEventHandler
    {
        /// <summary>
        /// Runtime ID of the changed element, as returned by GetRuntimeId, for matching against
        /// elements seen earlier.
        /// </summary>
        void HandleStructureChangedEvent([In, MarshalAs(UnmanagedType.Interface)]IUIAutomationElement sender,
                                         [In]StructureChangeType changeType,
                                         [In]Int32[] runtimeId);
    }

    /// <summary>
    /// Scope GUID and name let this enum match the same type declared in other assemblies.
    /// </summary>
    [TypeIdentifier("944de083-8fb8-45cf-bcb7-c477acb2f897", "interop.UIAutomationCore.AutomationElementMode")]
    public enum AutomationElementMode
    {
        AutomationElementMode_None,
        AutomationElementMode_Full
    }

    [TypeIdentifier("944de083-8fb8-45cf-bcb7-c477acb2f897", "interop.UIAutomationCore.StructureChangeType")]
    public enum StructureChangeType
    {
        StructureChangeType_ChildAdded,
        StructureChangeType_ChildRemoved,
        StructureChangeType_ChildrenInvalidated,
        StructureChangeType_ChildrenBulkAdded,
        StructureChangeType_ChildrenBulkRemoved,
        StructureChangeType_ChildrenReordered
    }

    /// <summary>
    /// Values are bit flags that may be combined.
    /// </summary>
    [TypeIdentifier("944de083-8fb8-45cf-bcb7-c477acb2f897", "interop.UIAutomationCore.TreeScope")]
    public enum TreeScope
    {
        TreeScope_Element = 1,
        TreeScope_Children = 2,
        TreeScope_Descendants = 4,
        TreeScope_Parent = 8,
        TreeScope_Ancestors = 16,
        /// <summary>
        /// Subtree is 7, the sum of Element (1), Children (2) and Descendants (4).
        /// </summary>
        TreeScope_Subtree = 7
    }
}
