/*
 * Starts the engine through SparkDll and finds or kills the current user's GUI and engine
 * processes, which it looks up by name through Utilities.ProcessInstancesByUserName.
 * ShouldStartEngine allows a start only when no GUI instance exists. Disabled reports from the
 * engine instances and the engineProcessStartedByMe flag. The kill methods each terminate the
 * first matching instance. Every Process handle that a lookup returns is disposed and the list is
 * cleared before the method returns.
 */
using System;
using System.Collections;
using System.Diagnostics;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;
using Framework;

namespace OneXSparkXMLProvider
{
    public class OneXProcessManager
    {
        public enum ReturnCode
        {
            Success = 0,
            Failure = 1,
            Failure_OneXProcess = 2,
            Failure_Engine = 3
        }

        
        private const string LOGTAG = "OneXProcessManager: ";
        private IConfigurationDataManager myConfigurationDataManager;
        private IPopupManager myPopupManager;
        private ILanguageManager myLanguageManager;
        private PreferredDeviceManager myPreferredDeviceMgr;
        /// <summary>
        /// Cleared whenever the engine is found gone or has been killed, and by proc_Exited; while
        /// it is false, Disabled returns true.
        /// </summary>
        private bool engineProcessStartedByMe;

        public delegate void OneXForcedOutEventManager(object sender, EventArgs args);
 
        public event OneXForcedOutEventManager OneXForcedOutEvent;
        
        /// <summary>
        /// Filled by Initialize with the Windows session id of this process.
        /// </summary>
        private int mySessionId;
        private Process proc = new Process();

        /// <summary>
        /// Process lookups use names without the extension: IndexOf('.') is 7 here, which leaves
        /// "onexcui". The engine name below loses its ".exe" the same way.
        /// </summary>
        private String onexGUIProcessName = "onexcui.exe".Remove("onexcui.exe".IndexOf('.'));
        private String engineProcessName = "GaldeviaFlareEngine.exe".Remove("GaldeviaFlareEngine.exe".IndexOf('.'));
 
        public OneXProcessManager(IBootstrapper myBootstrapper)
        {
            myConfigurationDataManager = myBootstrapper.ConfigurationDataManager;
            myPopupManager = myBootstrapper.PopupManager;
            myLanguageManager = myBootstrapper.LanguageManager;
            myPreferredDeviceMgr = myBootstrapper.PreferredDeviceManager;

        }
      

        #region Public Methods


        public void Initialize()
        {

            // The using block disposes the handle even if reading SessionId throws.
            using (Process currentProcess = Process.GetCurrentProcess())
            {
                mySessionId = currentProcess.SessionId;
                currentProcess.Close();
            }
        }

        /// <summary>
        /// The configuration manager must be set before Start. A SparkDllException maps to
        /// Failure_Engine, any other exception except out-of-memory maps to Failure, and both are
        /// logged.
        /// </summary>
        public ReturnCode StartEngine()
        {
            
            try
            {
                SparkDll.Instance.SetConfigurationDataManager(myConfigurationDataManager);
                SparkDll.Instance.Start();
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (SparkDllException e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "Error:Engine " + myConfigurationDataManager.EnginePath + " start command failed: " + e.Message);
                return ReturnCode.Failure_Engine;
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "Error: " + myConfigurationDataManager.EnginePath + " start command failed: " + e.Message);
                return ReturnCode.Failure;
            }

            return ReturnCode.Success;
        }
      
        /// <summary>
        /// Any lookup error is logged and answered with false, so a failed check never starts the
        /// engine.
        /// </summary>
        public bool ShouldStartEngine()
        {
            try
            {
                // WE only check for GUI - we should only have the galdeviaEngine working
                if (IsOneXGUIProcessExisting())
                {
                  // There is already an existing one
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, e, LOGTAG + "Error: ShouldStartOneXEngine failed " + e.Message);
                proc.Close();
                return false;
            }
        }
      
        /// <summary>
        /// Only the count matters, so each returned Process handle is disposed at once; a null list
        /// counts as no instance.
        /// </summary>
        public bool IsOneXGUIProcessExisting()
        {
            // Get the onexGUI
            ArrayList instances = GetOneXCGuiProcess();
            if (instances != null && instances.Count > 0)
            {
                // clean up the Process list
                foreach (Process proc in instances)
                {
                    ((IDisposable)proc).Dispose();
                }
                instances.Clear();
                return true;
            }
            else
            {
                if (instances != null) instances.Clear();
                return false;
            }
        }

        public ArrayList GetOneXCGuiProcess()
        {
            return Utilities.ProcessInstancesByUserName(onexGUIProcessName, myConfigurationDataManager.VDIEnvironment);
        }

        public ArrayList GetOneXCEngineProcess()
        {
            return Utilities.ProcessInstancesByUserName(engineProcessName, myConfigurationDataManager.VDIEnvironment);
        }

        /// <summary>
        /// No engine instance, or a single one that has exited, returns true and clears the flag.
        /// With one live instance or several (all disposed), the flag decides. Example: two engines
        /// running with the flag false gives true.
        /// </summary>
        public bool Disabled()
        {
            // Just check the engine is working

            ArrayList instances = GetOneXCEngineProcess();
            if (instances == null || instances.Count == 0)
            {
                // May be the process in VDI environment is disabled
                engineProcessStartedByMe = false;
                if (instances != null) instances.Clear();
                return true;
            }
            else if (instances.Count == 1)
            {
                foreach (Process proc in instances)
                {
                    using (proc)
                    {
                        if (proc.HasExited)
                        {
                            engineProcessStartedByMe = false;
                            instances.Clear();
                            return true;
                        }
                    }
                }
            }
            else
            {
                foreach (Process proc in instances)
                {
                    proc.Dispose();
                }
            }
            instances.Clear();

            if (!engineProcessStartedByMe)
            {
                return true;
            }
            else
            {
                return false;
            }

        }

        /// <summary>
        /// Only the first listed instance is killed, and only if it is still running; the using
        /// block disposes every handle as the loop passes it. An early return still reaches
        /// finally, so the list is always cleared.
        /// </summary>
        public void KillStaledEngineProcess()
        {
            ArrayList teamsProcess = GetOneXCEngineProcess();
            try
            {
                if (teamsProcess == null || teamsProcess.Count <= 0) return;
                int proId = 0;
                foreach (Process proc in teamsProcess)
                {
                    using (proc)
                    {
                        if (!proc.HasExited && proId == 0)
                        {
                            proc.Kill();
                        }
                        proId++;
                    }
                }
                engineProcessStartedByMe = false;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Failed to kill " + this.engineProcessName + " process. error = " + e.Message, e);
            }
            finally
            { 
                if (teamsProcess != null) teamsProcess.Clear(); 
            }
        }

        /// <summary>
        /// Kills the first engine instance first, then the first GUI instance without a HasExited
        /// check. Killing an already-exited process throws InvalidOperationException, which is
        /// caught and logged.
        /// </summary>
        public void KillEngineStartedByOthers()
        {
            KillStaledEngineProcess();
            ArrayList teamsProcess = GetOneXCGuiProcess();
            try
            {
                if (teamsProcess == null || teamsProcess.Count <= 0) return;

                int proId = 0;
                foreach (Process proc in teamsProcess)
                {
                    using (proc)
                    {
                        if (proId == 0)
                        {
                            proc.Kill();
                        }
                        proId++;
                    }
                }
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, e, LOGTAG + "Failed to kill " + this.onexGUIProcessName + " process. error = " + e.Message);
            }
            finally
            { 
                if (teamsProcess != null) teamsProcess.Clear(); 
            }
        }

        
        
        /// <summary>
        /// Matches the Process.Exited handler signature; it only clears the flag.
        /// </summary>
        public void proc_Exited(object sender, EventArgs e)
        {
            // The Engine was closed
            engineProcessStartedByMe = false;
        }


     
        #endregion
    }
}
