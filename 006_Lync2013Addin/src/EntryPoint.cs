namespace Lync2013Addin
{
    using System;
    using Microsoft.Practices.Unity;
    using Microsoft.Practices.ServiceLocation;
    using Microsoft.VisualBasic.ApplicationServices;
    using Galdevia.UCA.Logger;
    using Galdevia.UCA.SparkManager;
    using System.Windows;

    /// <summary>
    /// This class sets up the LyncAddin as a standalone, single-instance app.
    /// </summary>
    public class EntryPoint : LyncAddin.EntryPoint
    {
        #region Methods
        private EntryPoint(){}

        /// <summary>
        /// Application entry point
        /// </summary>
        /// <param name="args">Command line parameters/arguments</param>
        [STAThread]
        public static void Main(string[] args)
        {
            var manager = new SingleInstanceManager();
            manager.Run(args);
        }
        #endregion
    }
}
