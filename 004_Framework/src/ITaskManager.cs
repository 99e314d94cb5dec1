namespace Framework
{
    /// <summary>
    /// Task manager interface
    /// </summary>
    public interface ITaskManager : IManageable
    {
        /// <summary>
        /// Submit a task to background for execution.
        /// </summary>
        /// <param name="task"></param>
        /// <returns></returns>
        bool SubmitTaskToBackground(ITask task);

        /// <summary>
        /// termination.
        /// </summary>
        void Terminate();
    }
}
