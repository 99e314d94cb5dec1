/*
 * The Lync 2013 single-instance application routes persona right-click call commands to the shared
 * controller. The voice and video handlers differ only in the flag they pass.
 */
namespace Lync2013Addin
{
    using System.Windows;
    using System.Diagnostics;
    using Microsoft.Practices.ServiceLocation;
    using Microsoft.VisualBasic.ApplicationServices;
    using Framework;
    using Galdevia.UCA.Logger;
    using LyncAddin;
    using LyncAddin.LyncNativeInterfaces;
    using Lync2013Addin;

    /// <summary>
    /// This is the main Lync-specific step from which you can override things in LyncAddin
    /// </summary>
    public class SingleInstanceApplication : LyncAddin.SingleInstanceApplication
    {
        private const string LOGTAG = "2013 SingleInstanceApplication: ";
 
        /// <summary>
        /// Constructor
        /// </summary>
        public SingleInstanceApplication(LyncAddin.LyncBootstrapper bootstrapper) : base(bootstrapper)
        {
        }

        /// <summary>
        /// Logs, then forwards parm to the controller with video off.
        /// </summary>
        protected override void HandleMakeCall(string parm)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "2013 SingleInstanceApplication: " + "Right click call from Persona menu.");
            LyncAddin.Controller.Instance.HandleRightClickConversation(parm, false);
        }

        /// <summary>
        /// Same path as HandleMakeCall, but passes true to request video.
        /// </summary>
        protected override void HandleMakeVideoCall(string parm)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, "2013 SingleInstanceApplication: " + "Right click Video call from Persona menu.");
            LyncAddin.Controller.Instance.HandleRightClickConversation(parm, true);
        }

    }
}
