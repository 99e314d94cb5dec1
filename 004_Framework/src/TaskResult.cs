namespace Framework
{
    /// <summary>
    /// Result of a BackgroundTask: whether it succeeded and the object handed to it
    /// </summary>
    public class TaskResult : ITaskResult
    {
        public TaskResult(object userObject)
        {
            UserObject = userObject;
        }

        public bool Success { get; set; }

        public object UserObject { get; set; }
    }
}
