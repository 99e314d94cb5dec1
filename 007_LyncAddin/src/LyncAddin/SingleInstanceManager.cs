/*
 * Keeps the add-in to a single process: the first launch builds a Unity container holding one
 * shared logger and engine, publishes it as the global service locator, then creates and runs the
 * application from a subclass-supplied bootstrapper. Later launches are caught by the base class
 * and only forward their command-line arguments to the running application. Subclasses supply the
 * bootstrapper registration and instance, and can override how the application is created.
 * Unhandled dispatcher exceptions are logged, and only Win32 errors are marked as handled.
 */
using System;

using Microsoft.VisualBasic.ApplicationServices;
using System.Windows.Forms;

namespace LyncAddin
{
    using System.Diagnostics;
    using System.Windows;
    using System.Windows.Threading;
    using Galdevia.UCA.Logger;
    using Galdevia.UCA.SparkManager;
    using Microsoft.Practices.ServiceLocation;
    using Microsoft.Practices.Unity;

    public abstract class SingleInstanceManager : WindowsFormsApplicationBase
    {
        /// <summary>
        /// Set in CreateSingleApplication during first startup; OnStartupNextInstance relies on it
        /// already being assigned.
        /// </summary>
        protected SingleInstanceApplication app;        

        public abstract LyncBootstrapper getBootstrapperInstance();

        public abstract void RegisterBootstrapper(IUnityContainer container);

        public SingleInstanceManager()
        {
            this.IsSingleInstance = true;
        }

        protected override bool OnStartup(Microsoft.VisualBasic.ApplicationServices.StartupEventArgs e)
        {
            
            try
            {
                
                var container = new UnityContainer();
                // ContainerControlledLifetimeManager gives one instance per container, so every
                // resolve of ILogger or IEngine gets the same object.
                container.RegisterType<ILogger,Logger>(new ContainerControlledLifetimeManager());
                container.RegisterType<IEngine, APIInterface>(new ContainerControlledLifetimeManager());                
                // Runs before the locator is published, so the subclass's registrations are part
                // of the container the application later resolves from.
                RegisterBootstrapper(container);
                IServiceLocator locator = new UnityServiceLocator(container);

                // Set before the bootstrapper is fetched so that code and the exception handlers
                // can reach ServiceLocator.Current.
                ServiceLocator.SetLocatorProvider(() => locator);
               

                CreateSingleApplication(getBootstrapperInstance());
                app.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(Application_DispatcherUnhandledException);
                // The command line arrives as a read-only collection; it is copied into an array
                // for the application's methods.
                string[] args = new string[e.CommandLine.Count];
                e.CommandLine.CopyTo(args, 0);
                app.ProcessLaunchCommand(args);
                app.Run();
            }
            catch (Exception exception)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, exception, "Caught an unhandled exception during app.Run(): " + exception.Message);
                throw;
            }
            // Returning false tells WindowsFormsApplicationBase not to enter its own run loop,
            // since app.Run() has already run the application.
            return false;
        }

        protected virtual void CreateSingleApplication(LyncBootstrapper bootstrapper) {
            app = new SingleInstanceApplication(bootstrapper);
        }

        protected override void OnStartupNextInstance(StartupNextInstanceEventArgs eventArgs)
        {
            base.OnStartupNextInstance(eventArgs);

            string[] args = new string[eventArgs.CommandLine.Count];
            eventArgs.CommandLine.CopyTo(args, 0);
            app.processCommand(args);
        }


        protected void Application_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "Caught a Dispatcher unhandled exception during app.Run(): " + e.Exception.Message + "\r\n  StackTrace " + e.Exception.StackTrace);
            if (e.Exception.InnerException != null)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information,"\r\n Inner Exception StackTrace " + e.Exception.InnerException.StackTrace);
            }

            // Only Win32Exception is swallowed to keep the add-in alive; any other exception stays
            // unhandled and follows the dispatcher's default behaviour.
            if (e.Exception is System.ComponentModel.Win32Exception)
            {
                e.Handled = true;
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, "Attempting to allow the Addin to remain active, setting exception to handled.");
            }
        }

    }
}
