namespace Framework
{
    /// <summary>
    /// Result of a particular task execution.
    /// </summary>
    public interface ITaskResult
    {
        /// <summary>
        /// if successful
        /// </summary>
        bool Success { get; set; }

        /// <summary>
        /// User defined object 
        /// </summary>
        object UserObject { get; set; }
    }
}
