/*
 * Resolves the engine once, through a process-wide singleton. Start takes an IEngine from the
 * service locator and keeps it, so later calls return at once and IsStarted becomes true. A failed
 * resolution throws SparkDllException, and setting the configuration data manager beforehand adds
 * the engine path to that message.
 */
using System;
using System.Diagnostics;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;
using Galdevia.UCA.SparkManager;
using Framework;

namespace OneXSparkXMLProvider
{
    /// <summary>
    /// Raised when the Spark engine cannot be started.
    /// </summary>
    public class SparkDllException : Exception
    {
        public SparkDllException(string message) : base(message)
        {
        }

        public SparkDllException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Starts the Spark (Flare) engine the provider talks to, once per process.
    /// </summary>
    public sealed class SparkDll
    {
        private const string LOGTAG = "SparkDll: ";
        private static readonly SparkDll instance = new SparkDll();

        private IConfigurationDataManager myConfigurationDataManager;
        private IEngine engine;

        private SparkDll()
        {
        }

        public static SparkDll Instance
        {
            get { return instance; }
        }

        public bool IsStarted
        {
            get { return engine != null; }
        }

        public void SetConfigurationDataManager(IConfigurationDataManager configurationDataManager)
        {
            myConfigurationDataManager = configurationDataManager;
        }

        public void Start()
        {
            // Once an engine is held, Start does nothing more; nothing in this class clears it.
            if (engine != null)
            {
                return;
            }
            try
            {
                engine = ServiceLocator.Current.GetInstance<IEngine>();
            }
            catch (ActivationException e)
            {
                // With EnginePath "X" the message is "Engine not available at X"; without a
                // configuration manager it is just "Engine not available".
                throw new SparkDllException("Engine not available" + (myConfigurationDataManager == null ? string.Empty : " at " + myConfigurationDataManager.EnginePath), e);
            }
            // A null engine from the locator is reported with the same message but no inner
            // exception.
            if (engine == null)
            {
                throw new SparkDllException("Engine not available");
            }
            ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Information, LOGTAG + "Engine started");
        }
    }
}
