using System.Runtime.CompilerServices;


namespace Framework
{
    internal static class Win32Value
    {
        public const uint MAX_PATH = 260;

        public const uint sizeof_BOOL = 4;
    }


    public enum WinEventFlag
    {
        WINEVENT_OUTOFCONTEXT = 0, // Events are ASYNC
        WINEVENT_SKIPOWNPROCESS = 2 // Don't call back for events on installer's process
    }

    
}
