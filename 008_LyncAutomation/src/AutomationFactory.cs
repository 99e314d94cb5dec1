/*
 * Picks which native window monitor to create from the configured project name, passing the same
 * pane and bootstrapper to either one.
 */
using System;
using Galdevia.UCA.Logger;
using Framework;

namespace LyncAutomation
{
    public static class AutomationFactory
    {
        public static INativeWindowMonitor GetNativeWindowMonitor(IUserOptionsPane pane,IBootstrapper bootstrapper)
        {
            // The string comparison is exact and case-sensitive, so any other name, including a
            // differently cased one, falls through to Lync2013NativeMainWindowMonitor.
            if(bootstrapper.ConfigurationDataManager.ProjectName.Equals("LyncAddin"))
                return new LyncNativeMainWindowMonitor(pane,bootstrapper);
            return new Lync2013NativeMainWindowMonitor(pane,bootstrapper);
        }
    }
}
