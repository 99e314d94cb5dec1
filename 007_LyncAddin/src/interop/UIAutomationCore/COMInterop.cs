/*
 * Declares the UI Automation client COM surface the add-in calls through. Creating a CUIAutomation
 * object yields an IUIAutomation. From it a caller gets elements by window handle, by point, from
 * the root or from focus. It builds conditions from the property ids in UIA_PropertyIds and
 * searches with FindFirst or FindAll under a TreeScope. It also registers managed objects that
 * implement the handler interfaces, which UI Automation then calls back. Because every interface
 * here is ComImport, the declared member order is the vtable layout, so reordering or dropping a
 * member shifts every later call to the wrong native slot.
 */
using System;
using System.Runtime.InteropServices;

// The UI Automation client COM interface (UIAutomationCore.dll), as a type library import would give it. This is the one
// copy of the interop built: 006's interop/UIAutomationCore/IClientAutomation.cs and the tail of 002's
// LyncFullScreenVideoWindow.xaml.cs repeat parts of it. The interfaces list their members in the COM vtable order, up to
// the last member the add-in calls.
namespace interop.UIAutomationCore
{
    /// <summary>
    /// No members are declared because callers only obtain conditions from IUIAutomation and pass
    /// them back to searches, never calling methods on them.
    /// </summary>
    [Guid("352FFBA8-0973-437C-A61F-F64CAFD81DF9")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeIdentifier]
    [ComImport]
    public interface IUIAutomationCondition { }

    /// <summary>
    /// These values arrive from UI Automation in HandleStructureChangedEvent, so each must equal
    /// the native constant; renumbering one would misread the change reported.
    /// </summary>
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

    /// <summary>
    /// Set on a cache request: None makes returned elements carry only cached data, while Full
    /// keeps a live reference that also supports Current calls.
    /// </summary>
    [TypeIdentifier("944de083-8fb8-45cf-bcb7-c477acb2f897", "interop.UIAutomationCore.AutomationElementMode")]
    public enum AutomationElementMode
    {
        AutomationElementMode_None = 0,
        AutomationElementMode_Full = 1
    }

    /// <summary>
    /// These are bit flags that can be combined; Subtree is 7 because it is Element (1) | Children
    /// (2) | Descendants (4).
    /// </summary>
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

    /// <summary>
    /// Implemented on the managed side and called by UI Automation; the runtimeId arrives as a
    /// SAFEARRAY of VT_I4 and is marshalled to an int array.
    /// </summary>
    [Guid("E81D1B4E-11C5-42F8-9754-E7036C79F054")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    [ComImport]
    public interface IUIAutomationStructureChangedEventHandler
    {
        /// <summary>
        /// The runtimeId identifies the changed element and can be compared with
        /// IUIAutomation.CompareRuntimeIds.
        /// </summary>
        void HandleStructureChangedEvent([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationElement sender, [In] StructureChangeType changeType, [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] runtimeId);
    }

    [Guid("146C3C17-F12E-4E22-8C27-F894B9B79C69")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    [ComImport]
    public interface IUIAutomationEventHandler
    {
        /// <summary>
        /// eventId tells a handler shared across several registrations which event fired, for
        /// example 20012 from UIA_EventIds.
        /// </summary>
        void HandleAutomationEvent([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationElement sender, [In] int eventId);
    }

    /// <summary>
    /// Adding a member the native interface has further on means declaring every native member
    /// before it too, in order, or the added call lands in the wrong slot.
    /// </summary>
    [Guid("D22108AA-8AC5-49A5-837B-37BBB3D7591E")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    [ComImport]
    public interface IUIAutomationElement
    {
        /// <summary>
        /// First slot after the IUnknown methods, so it must stay first.
        /// </summary>
        void SetFocus();

        /// <summary>
        /// The SAFEARRAY of VT_I4 comes back as int[], which CompareRuntimeIds takes directly.
        /// </summary>
        [return: MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)]
        int[] GetRuntimeId();

        /// <summary>
        /// Returns null when nothing under the given scope matches the condition, so callers must
        /// check before use.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement FindFirst([In] TreeScope scope, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition);

        /// <summary>
        /// The result is read with Length and GetElement rather than enumerated.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElementArray FindAll([In] TreeScope scope, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition);

        /// <summary>
        /// The BuildCache variants prefetch what the cache request lists, so later GetCached calls
        /// read from the element without another cross-process call.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement FindFirstBuildCache([In] TreeScope scope, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCacheRequest cacheRequest);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElementArray FindAllBuildCache([In] TreeScope scope, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCacheRequest cacheRequest);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement BuildUpdatedCache([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCacheRequest cacheRequest);

        /// <summary>
        /// The VARIANT result becomes a boxed object; for UIA_NamePropertyId it is a string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCurrentPropertyValue([In] int propertyId);

        /// <summary>
        /// ignoreDefaultValue is a BOOL carried as int, so pass 0 or 1.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCurrentPropertyValueEx([In] int propertyId, [In] int ignoreDefaultValue);

        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCachedPropertyValue([In] int propertyId);

        [return: MarshalAs(UnmanagedType.Struct)]
        object GetCachedPropertyValueEx([In] int propertyId, [In] int ignoreDefaultValue);

        /// <summary>
        /// The interface pointer comes back raw as an IntPtr, so the caller owns the reference and
        /// must release it through Marshal.
        /// </summary>
        IntPtr GetCurrentPatternAs([In] int patternId, [In] ref Guid riid);

        IntPtr GetCachedPatternAs([In] int patternId, [In] ref Guid riid);

        /// <summary>
        /// Returns the pattern as a plain IUnknown object for the caller to cast to the pattern
        /// interface it asked for.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCurrentPattern([In] int patternId);

        [return: MarshalAs(UnmanagedType.IUnknown)]
        object GetCachedPattern([In] int patternId);

        /// <summary>
        /// Only meaningful on an element fetched with a cache request whose scope included the
        /// parent.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement GetCachedParent();

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElementArray GetCachedChildren();

        /// <summary>
        /// Each get-only property occupies one vtable slot, in the order shown.
        /// </summary>
        int CurrentProcessId { get; }

        int CurrentControlType { get; }

        /// <summary>
        /// The BSTR is marshalled into a managed string.
        /// </summary>
        string CurrentLocalizedControlType
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        string CurrentName
        {
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }

    /// <summary>
    /// Valid indexes for GetElement run from 0 to Length - 1.
    /// </summary>
    [Guid("14314595-B4BC-4055-95F2-58F2E42C9855")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    [ComImport]
    public interface IUIAutomationElementArray
    {
        int Length { get; }

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement GetElement([In] int index);
    }

    /// <summary>
    /// Properties and patterns are added first, then the request is passed to a BuildCache method,
    /// and TreeScope and TreeFilter decide which elements get cached.
    /// </summary>
    [Guid("B32A92B5-BC25-4078-9C08-D7EE95C48E03")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    [ComImport]
    public interface IUIAutomationCacheRequest
    {
        void AddProperty([In] int propertyId);

        void AddPattern([In] int patternId);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCacheRequest Clone();

        /// <summary>
        /// A property with a setter takes two slots, getter then setter, which is why get and set
        /// are declared in this order.
        /// </summary>
        TreeScope TreeScope { get; [param: In] set; }

        IUIAutomationCondition TreeFilter
        {
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [param: In][param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// Defaults to Full unless set; see AutomationElementMode.
        /// </summary>
        AutomationElementMode AutomationElementMode { get; [param: In] set; }
    }

    /// <summary>
    /// A screen point (POINT)
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct tagPOINT
    {
        /// <summary>
        /// Sequential layout with Pack 4 gives two 4-byte ints, eight bytes in all, passed by value
        /// as screen coordinates to ElementFromPoint.
        /// </summary>
        public int x;
        public int y;
    }

    /// <summary>
    /// This interface has the same Guid as CUIAutomation, which derives from it so that creation
    /// and calls go through one interface.
    /// </summary>
    [Guid("30CBE57D-D9D0-452A-AB13-7AC5AC4825EE")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeIdentifier]
    [ComImport]
    public interface IUIAutomation
    {
        /// <summary>
        /// The int is a BOOL, nonzero when both references denote the same UI element.
        /// </summary>
        int CompareElements([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationElement el1, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationElement el2);

        int CompareRuntimeIds([In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] runtimeId1, [In][MarshalAs(UnmanagedType.SafeArray, SafeArraySubType = VarEnum.VT_I4)] int[] runtimeId2);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement GetRootElement();

        /// <summary>
        /// Takes a native window handle and returns the element for that window.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement ElementFromHandle([In] IntPtr hwnd);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement ElementFromPoint([In] tagPOINT pt);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement GetFocusedElement();

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement GetRootElementBuildCache([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCacheRequest cacheRequest);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement ElementFromHandleBuildCache([In] IntPtr hwnd, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCacheRequest cacheRequest);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement ElementFromPointBuildCache([In] tagPOINT pt, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCacheRequest cacheRequest);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationElement GetFocusedElementBuildCache([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCacheRequest cacheRequest);

        /// <summary>
        /// The tree walker is returned as an untyped IUnknown object, so its members cannot be
        /// called through this declaration.
        /// </summary>
        [return: MarshalAs(UnmanagedType.IUnknown)]
        object CreateTreeWalker([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition pCondition);

        object ControlViewWalker { [return: MarshalAs(UnmanagedType.IUnknown)] get; }

        object ContentViewWalker { [return: MarshalAs(UnmanagedType.IUnknown)] get; }

        object RawViewWalker { [return: MarshalAs(UnmanagedType.IUnknown)] get; }

        IUIAutomationCondition RawViewCondition { [return: MarshalAs(UnmanagedType.Interface)] get; }

        IUIAutomationCondition ControlViewCondition { [return: MarshalAs(UnmanagedType.Interface)] get; }

        IUIAutomationCondition ContentViewCondition { [return: MarshalAs(UnmanagedType.Interface)] get; }

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCacheRequest CreateCacheRequest();

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition CreateTrueCondition();

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition CreateFalseCondition();

        /// <summary>
        /// value is sent as a VARIANT; a condition built from UIA_NamePropertyId and a string
        /// matches elements whose Name equals that string.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition CreatePropertyCondition([In] int propertyId, [In][MarshalAs(UnmanagedType.Struct)] object value);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition CreatePropertyConditionEx([In] int propertyId, [In][MarshalAs(UnmanagedType.Struct)] object value, [In] int flags);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition CreateAndCondition([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition1, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition2);

        /// <summary>
        /// The conditions pointer is a SAFEARRAY of conditions passed as an IntPtr; the NativeArray
        /// form below takes a plain pointer plus a count instead.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition CreateAndConditionFromArray([In] IntPtr conditions);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition CreateAndConditionFromNativeArray([In] IntPtr conditions, [In] int conditionCount);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition CreateOrCondition([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition1, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition2);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition CreateOrConditionFromArray([In] IntPtr conditions);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition CreateOrConditionFromNativeArray([In] IntPtr conditions, [In] int conditionCount);

        [return: MarshalAs(UnmanagedType.Interface)]
        IUIAutomationCondition CreateNotCondition([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCondition condition);

        /// <summary>
        /// Removal must use the same eventId, element and handler object that were registered here.
        /// </summary>
        void AddAutomationEventHandler([In] int eventId, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationElement element, [In] TreeScope scope, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCacheRequest cacheRequest, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationEventHandler handler);

        void RemoveAutomationEventHandler([In] int eventId, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationElement element, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationEventHandler handler);

        void AddPropertyChangedEventHandlerNativeArray([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationElement element, [In] TreeScope scope, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCacheRequest cacheRequest, [In][MarshalAs(UnmanagedType.IUnknown)] object handler, [In] IntPtr propertyArray, [In] int propertyCount);

        void AddPropertyChangedEventHandler([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationElement element, [In] TreeScope scope, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCacheRequest cacheRequest, [In][MarshalAs(UnmanagedType.IUnknown)] object handler, [In] IntPtr propertyArray);

        void RemovePropertyChangedEventHandler([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationElement element, [In][MarshalAs(UnmanagedType.IUnknown)] object handler);

        /// <summary>
        /// Registers an IUIAutomationStructureChangedEventHandler, whose callback receives a
        /// StructureChangeType for each change under the given scope.
        /// </summary>
        void AddStructureChangedEventHandler([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationElement element, [In] TreeScope scope, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCacheRequest cacheRequest, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationStructureChangedEventHandler handler);

        void RemoveStructureChangedEventHandler([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationElement element, [In][MarshalAs(UnmanagedType.Interface)] IUIAutomationStructureChangedEventHandler handler);

        /// <summary>
        /// The handler is typed as object here, since no focus-changed handler interface is
        /// declared.
        /// </summary>
        void AddFocusChangedEventHandler([In][MarshalAs(UnmanagedType.Interface)] IUIAutomationCacheRequest cacheRequest, [In][MarshalAs(UnmanagedType.IUnknown)] object handler);

        void RemoveFocusChangedEventHandler([In][MarshalAs(UnmanagedType.IUnknown)] object handler);

        /// <summary>
        /// Last declared slot; it drops every handler this client registered.
        /// </summary>
        void RemoveAllEventHandlers();
    }

    /// <summary>
    /// The UI Automation coclass (CLSID FF48DBA4-60EF-4201-AA87-54103EEF594E), reached through its default interface IUIAutomation
    /// </summary>
    [Guid("30CBE57D-D9D0-452A-AB13-7AC5AC4825EE")]
    [CoClass(typeof(CUIAutomationClass))]
    [ComImport]
    public interface CUIAutomation : IUIAutomation { }

    /// <summary>
    /// A ComImport class with a Guid is a CLSID, so creating a CUIAutomation instance makes the
    /// runtime create this COM object and hand back its IUIAutomation.
    /// </summary>
    [Guid("FF48DBA4-60EF-4201-AA87-54103EEF594E")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class CUIAutomationClass { }

    /// <summary>
    /// The UI Automation property ids the add-in reads
    /// </summary>
    public static class UIA_PropertyIds
    {
        /// <summary>
        /// These match the native UI Automation property constants and feed CreatePropertyCondition
        /// and GetCurrentPropertyValue.
        /// </summary>
        public const int UIA_RuntimeIdPropertyId = 30000;
        public const int UIA_NamePropertyId = 30005;
        public const int UIA_ClassNamePropertyId = 30012;
        /// <summary>
        /// Reading this property gives a boxed bool.
        /// </summary>
        public const int UIA_SelectionItemIsSelectedPropertyId = 30079;
    }

    /// <summary>
    /// The UI Automation event ids the add-in subscribes to
    /// </summary>
    public static class UIA_EventIds
    {
        /// <summary>
        /// Passed to AddAutomationEventHandler; HandleAutomationEvent receives the same number back
        /// as eventId.
        /// </summary>
        public const int UIA_SelectionItem_ElementSelectedEventId = 20012;
    }
}
