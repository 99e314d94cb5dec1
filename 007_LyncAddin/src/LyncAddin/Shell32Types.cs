/*
 * Declares the message codes and the data structure passed to the Windows SHAppBarMessage API. The
 * struct uses sequential layout so its fields marshal in declaration order.
 */
using System;
using System.Runtime.InteropServices;

namespace LyncAddin
{
    /// <summary>
    /// The appbar messages of Shell32.SHAppBarMessage (shellapi.h).
    /// </summary>
    public enum ABM : uint
    {
        New = 0x00000000,
        Remove = 0x00000001,
        QueryPos = 0x00000002,
        SetPos = 0x00000003,
        GetState = 0x00000004,
        GetTaskbarPos = 0x00000005,
        Activate = 0x00000006,
        GetAutoHideBar = 0x00000007,
        SetAutoHideBar = 0x00000008,
        WindowPosChanged = 0x00000009,
        SetState = 0x0000000A,
    }

    /// <summary>
    /// The APPBARDATA structure of Shell32.SHAppBarMessage (shellapi.h).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct APPBARDATA
    {
        /// <summary>
        /// SHAppBarMessage requires this to hold the structure's own size in bytes, as given by
        /// Marshal.SizeOf.
        /// </summary>
        public uint cbSize;
        public IntPtr hWnd;
        public uint uCallbackMessage;
        public TaskbarPosition uEdge;
        public RECT rc;
        public int lParam;
    }
}
