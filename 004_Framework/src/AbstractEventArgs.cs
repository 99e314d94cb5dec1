namespace Framework
{
    /// <summary>
    /// Base of the session events (calls, conferences): the session they belong to and its new state.
    /// </summary>
    public abstract class AbstractEventArgs
    {
        public string SessionID { get; set; }

        public string State { get; set; }
    }
}
