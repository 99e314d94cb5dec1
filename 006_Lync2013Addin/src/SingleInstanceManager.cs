namespace Lync2013Addin
{
    using System;
    using Microsoft.Practices.Unity;
    using Microsoft.Practices.ServiceLocation;
    using Microsoft.VisualBasic.ApplicationServices;
    using Galdevia.UCA.Logger;
    using Galdevia.UCA.SparkManager;
    using System.Diagnostics;
    using System.Windows;

    public class SingleInstanceManager : LyncAddin.SingleInstanceManager
    {
        /// <summary>
        /// Override to create Lync 2013 specific bootstrapper for non-native app support
        /// </summary>
        /// <returns>instance of correct Lync bootstrapper</returns>
        public override LyncAddin.LyncBootstrapper getBootstrapperInstance()
        {
            return new LyncBootstrapper();
        }

        /// <summary>
        /// This is where the non-native app injects its instances, in case the client uses the oneX Spark service
        /// </summary>
        protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs e)
        {
            try
            {
                // Inject new EngineSession instance by registering IEngine in Unity.
                IUnityContainer container = new UnityContainer();
                container.RegisterType<ILogger, Logger>(new ContainerControlledLifetimeManager());
                container.RegisterType<IEngine, APIInterface>(new ContainerControlledLifetimeManager());

                IServiceLocator locator = new UnityServiceLocator(container);
                ServiceLocator.SetLocatorProvider(() => locator);

                //Create the SingleInstanceApplication with the Lync-specific bootstrapper
                app = new SingleInstanceApplication(getBootstrapperInstance());
                app.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(Application_DispatcherUnhandledException);

                //This is how we handle non-native apps passing in a command line to us - not needed unless you have an architecture which uses this
                String[] commandLine = new String[e.CommandLine.Count];
                e.CommandLine.CopyTo(commandLine, 0);
                app.ProcessLaunchCommand(commandLine);

                app.Run();
            }
            catch (Exception ex)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, ex, "Caught an unhandled exception during app.Run(): " + ex.Message);
                throw;
            }

            return false;
        }
    }
}
