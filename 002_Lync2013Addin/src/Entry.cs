using System;
using System.Linq;
using System.Windows;


using Framework;
using Microsoft.Practices.Unity;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;
using LyncAddin;

namespace Lync2013Addin
{
    /// <summary>
    /// Defines the entry point for the Lync 2013 Addin.  In the Lync 2013 context, this is very simplified as there is no pump 
    /// within the Lync process, but this class exists for consistency with Communicator and adheres to the SingleInstanceManager pattern.
    /// </summary>
    public class EntryPoint: LyncAddin.EntryPoint
    {
        /// <summary>
        /// This entry point should never be constructed, use Main instead
        /// </summary>
        private EntryPoint()
        { }

        /// <summary>
        /// This is the starting point for the Lync 2013 Addin.  The main call is made when the application is started which is when the addin
        /// is being initialized before Lync is started.  If the addin is launched a second time when Lync is already running, the SOFEHandlerInternal
        /// event gets fired (see LyncAddin.Controller class) to conitnue the main processing as if a new instance was encountered.
        /// </summary>
        /// <param name="args">The command line arguments</param>
        [STAThread]
        public static void Main(string[] args)
        {
            SingleInstanceManager manager = new SingleInstanceManager();
            manager.Run(args);
        }
    }

    /// <summary>
    /// Defines the single instance manager for the Lync 2013 Addin.  In the Lync 2013 context, this is very simplified as there is no pump 
    /// within the Lync process, but this class exists for consistency with Communicator and adheres to its SingleInstanceManager pattern.
    /// </summary>
    public class SingleInstanceManager: LyncAddin.SingleInstanceManager
    {

        /// <summary>
        /// This registration is registered in the DI Container with a contianer controlled lifetime which means we have a single
        /// app wide instance of the bootstrapper.
        /// </summary>
        /// <param name="container"></param>
        public override void RegisterBootstrapper(IUnityContainer container)
        {
            container.RegisterType<IBootstrapper, LyncBootstrapper>(new ContainerControlledLifetimeManager());
        }

        /// <summary>
        /// Returns a new bootstrapper instance since this is disposable unmanaged code.  This instance gets destroyed at the end of application.
        /// </summary>
        /// <returns></returns>
        public override LyncAddin.LyncBootstrapper getBootstrapperInstance()
        {
            return new LyncBootstrapper();
        }

        /// <summary>
        /// Defines the internal single application for this instance manager.  In Lync, this application is really just a stub since
        /// we are not pumping messages.
        /// </summary>
        /// <param name="bootstrapper">The bootstrapper being used by this process</param>
        protected override void CreateSingleApplication(LyncAddin.LyncBootstrapper bootstrapper)
        {
            app = new SingleInstanceApplication(bootstrapper);
        }
    }

    /// <summary>
    /// Implementation of the single instance application for the Lync 2013 context.  In this application, we've inherited most of the
    /// work from the superclass.  We also implement a custom application subclass that defines the handling of the custom messages
    /// this addin is prepared to handle.  However, in Lync 2013 we never actually pump messages to our embedded process.
    /// </summary>
    public class SingleInstanceApplication : LyncAddin.SingleInstanceApplication
    {
        private const string LOGTAG = "2013 SingleInstanceApplication: ";

        public SingleInstanceApplication(LyncAddin.LyncBootstrapper bootstrapper)
            : base(bootstrapper)
        {
        }

        /*Lync 2013 uses a seperate function handle these cases*/
        /// <summary>
        /// Handles the make call case when the context is is coming internally from Lync
        /// </summary>
        protected override void HandleMakeCall(string parm)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Right click call from Persona menu.");
            LyncAddin.Controller.Instance.HandleRightClickConversation(parm, false);
        }

        /// <summary>
        /// Handles the make video call case when the context is is coming internally from Lync
        /// </summary>
        protected override void HandleMakeVideoCall(string parm)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Right click Video call from Persona menu.");
            LyncAddin.Controller.Instance.HandleRightClickConversation(parm, true);
        }

    }

}
