namespace Framework
{
    /// <summary>
    /// Call back definition.
    /// </summary>
    /// <param name="state"></param>
    public delegate void TaskCallBack(ITaskResult state);

    /// <summary>
    /// Priority definition
    /// </summary>
    public enum Priority
    {
        /// High     Indicates that the message is important.
        High = 0,
        /// Medium     Indicates that the message has normal importance.
        Medium = 1,
        /// Low     Indicates that the message has below normal importance.
        Low = 2,
        /// Normal     Same as Medium.
        Normal = Medium,
        /// None     No particular importance: run after everything else.
        None = 3
    }

    /// <summary>
    /// A unit of work executed in the background.
    /// </summary>
    public interface ITask
    {
        string Name { get; }
        Priority Priority { get; }
        TaskCallBack BackgroundAction { get; }
        TaskCallBack NotifyCaller { get; }
        bool NotifyInUIThread { get; }
        ITaskResult Result { get; }
        long Duration { get; set; }
        object Parameter { get; }
        void Run();
        void Discard();
        void Cleanup();
        System.DateTime Timestamp { get; set; }
        uint ID { get; set; }
    }
}
