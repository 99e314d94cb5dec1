namespace Galdevia.UCA.ExchangeWebServices
{
    /// <summary>
    /// interface for call history service that can be used for different purposes
    /// </summary>
    public interface ICallHistoryService
    {
        /// <summary>
        /// service up and running
        /// </summary>
        bool InService { get; }

        /// <summary>
        /// Name of Call History Folder
        /// </summary>
        string DefaultCallHistoryFolderName { get;}

        /// <summary>
        /// start service without user password
        /// </summary>
        /// <param name="emailAddress"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        bool Start(string emailAddress, ICallHistoryLocalizedText text);

        /// <summary>
        /// start service, optional creation of call history items in inbox
        /// </summary>
        /// <param name="emailAddress"></param>
        /// <param name="text"></param>
        /// <param name="missedCallsToInbox"></param>
        /// <returns></returns>
        bool Start(string emailAddress, ICallHistoryLocalizedText text, bool missedCallsToInbox);
       
        /// <summary>
        /// start service with user password
        /// </summary>
        /// <param name="emailAddress"></param>
        /// <param name="text"></param>
        /// <param name="password"></param>
        /// <param name="domain"></param>
        /// <returns></returns>
        bool Start(string emailAddress, ICallHistoryLocalizedText text, string password, string domain);

        /// <summary>
        /// put service down
        /// </summary>
        void Stop();

        /// <summary>
        /// create call history item in folder specified for given data
        /// </summary>
        /// <param name="data"></param>
        void CreateCallHistoryItem(ICallHistoryData data);
    }
}
