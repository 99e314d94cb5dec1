namespace Framework
{
    /// <summary>
    /// Names of the application's registry elements
    /// </summary>
    public static class ApplicationData
    {
        /// <summary>
        /// The keys under SOFTWARE\Contoso\Collaboration
        /// </summary>
        public enum CollaborationRegistryElement
        {
            ConferenceDetails
        }
    }
}
