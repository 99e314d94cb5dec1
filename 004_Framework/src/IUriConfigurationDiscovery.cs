namespace Framework
{
    public interface IUriConfigurationDiscovery : IManageable
    {
        bool StartDiscovery();
        /// <summary>
        /// Is a discovery process stopped?
        /// </summary>
        bool DiscoveryStopped { get; }

        bool DiscoveryStarted { get; }
        bool DiscoveryAborted { get; }

        /// <summary>
        /// have any settings been found and written to the registry
        /// </summary>
        bool ConfigurationUpdated { get; }

        /// <summary>
        /// tell the discovery object to update COM dialing settings based on current registry setting
        /// </summary>
        void UpdateDialingSettings();

        /// <summary>
        /// Shows a configuration dialog.  
        /// </summary>
        void ShowConfigDialog();

        /// <summary>
        /// Closes a configuration dialog
        /// </summary>
        void CloseConfigDialog();
    }

}
