using Framework;

namespace LyncAutomation
{
    /// <summary>
    /// The Lync 2013 main window monitor that AutomationFactory creates for every project but "LyncAddin".
    /// The Lync 2013 main window is followed the same way as the Lync main window.
    /// </summary>
    public class Lync2013NativeMainWindowMonitor : LyncNativeMainWindowMonitor
    {
        public Lync2013NativeMainWindowMonitor(IUserOptionsPane pane, IBootstrapper bootstrapper)
            : base(pane, bootstrapper)
        {
        }
    }
}
