using System;
using System.Runtime.InteropServices;

namespace interop.UIAutomationCore
{
    [Guid("7CB822BF-5E1B-4A60-9C64-A3190FD8C83B")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeIdentifier]
    [ComImport]
    public interface IUIAutomationCondition { }

    [TypeIdentifier("944de083-8fb8-45cf-bcb7-c477acb2f897", "interop.UIAutomationCore.StructureChangeType")]
    public enum StructureChangeType
    {
        StructureChangeType_ChildAdded = 0,
        StructureChangeType_ChildRemoved = 1,
        StructureChangeType_ChildrenInvalidated = 2,
        StructureChangeType_ChildrenBulkAdded = 3,
        StructureChangeType_ChildrenBulkRemoved = 4,
        StructureChangeType_ChildrenReordered = 5
    }

    [TypeIdentifier("944de083-8fb8-45cf-bcb7-c477acb2f897", "interop.UIAutomationCore.AutomationElementMode")]
    public enum AutomationElementMode
    {
        AutomationElementMode_None = 0,
        AutomationElementMode_Full = 1
    }

    [TypeIdentifier("944de083-8fb8-45cf-bcb7-c477acb2f897", "interop.UIAutomationCore.TreeScope")]
    public enum TreeScope
    {
        TreeScope_Element = 1,
        TreeScope_Children = 2,
        TreeScope_Descendants = 4,
        TreeScope_Parent = 8,
        TreeScope_Ancestors = 16,
        TreeScope_Subtree = 7
    }

    [Guid("E81D1B4E-11C5-42F8-9754-E7036C79F054")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    [ComImport]
    public interface IUIAutomationStructureChangedEventHandler
    {
        void HandleStructureChangedEvent([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationElement sender, [In] StructureChangeType changeType, [In] int[] runtimeId);
    }

    [Guid("D22108AA-8AC5-49A5-837B-37BBB3D7591E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    [ComImport]
    public interface IUIAutomationElement
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement FindFirst([In] TreeScope scope, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition);
    }

    [Guid("B32A92B5-BC25-4078-9C08-D7EE95C48E03")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    [ComImport]
    public interface IUIAutomationCacheRequest
    {
        AutomationElementMode AutomationElementMode { get; [param: In] set; }
    }
}
