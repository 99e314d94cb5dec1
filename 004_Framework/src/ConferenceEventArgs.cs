namespace Framework
{
    // this is generic Conference Event args that can be used for conferencing, CMC, etc.
    public class ConferenceEventArgs : AbstractEventArgs
    {
        private string conferenceID;

       
        public ConferenceEventArgs(string conferenceID, string sessionID, string state)
        { 
            this.conferenceID = conferenceID;
            SessionID = sessionID;
            State = state;
        }

        public string ConferenceID
        {
            get { return conferenceID; }
            set { conferenceID = value; }
        }     
    }
}
