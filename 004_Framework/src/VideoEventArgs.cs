namespace Video
{
    /// <summary>
    /// A video event from the provider (IVideoManager.HandleSparkVideoEvent): its name, the session and its values.
    /// </summary>
    public class VideoEventArgs
    {
        public VideoEventArgs(string eventType, string connectionId, Framework.StringStringDictionary values)
        {
            EventType = eventType;
            ConnectionId = connectionId;
            Values = values ?? new Framework.StringStringDictionary();
        }

        public string EventType { get; private set; }

        public string ConnectionId { get; private set; }

        public Framework.StringStringDictionary Values { get; private set; }
    }
}
