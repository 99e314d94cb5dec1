/*
 * Monitor that is started, stopped and cleaned up, and reports whether any contact is selected.
 */
namespace Framework
{
    public interface INativeWindowMonitor 
    {
        bool IsAnyContactSelected { get; }

        void StartMonitoring();
        void StopMonitoring();

        void Cleanup();
    }
}
