namespace Framework
{
    /// <summary>
    /// The video states of a call as VideoControlModel.State holds them: "unknown" (not known yet), "available"
    /// (the call can carry video), "active", "paused" (local video paused) and "ended".
    /// </summary>
    public static class VideoControlModelState
    {
        public const string Unknown = "unknown";
        public const string Available = "available";
        public const string Active = "active";
        public const string Paused = "paused";
        public const string Ended = "ended";

        /// <summary>
        /// Video runs
        /// </summary>
        public static bool IsVideoActive(string state)
        {
            return Active.Equals(state);
        }

        /// <summary>
        /// The local video is paused
        /// </summary>
        public static bool IsVideoPaused(string state)
        {
            return Paused.Equals(state);
        }

        /// <summary>
        /// The call has video: it can start or runs
        /// </summary>
        public static bool IsVideoAvailable(string state)
        {
            return Available.Equals(state) || Active.Equals(state);
        }

        /// <summary>
        /// No video session: it ended or never started
        /// </summary>
        public static bool IsVideoEnded(string state)
        {
            return Ended.Equals(state) || Unknown.Equals(state) || string.IsNullOrEmpty(state);
        }
    }
}
