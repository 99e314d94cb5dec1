namespace Framework
{
    /// <summary>
    /// The support e-mail helper that the configuration hands out (IConfigurationDataManager.EmailHandler):
    /// who the support mails go to and with which subject.
    /// </summary>
    public class EmailMessage
    {
        public EmailMessage()
        {
            Recipients = new System.Collections.Generic.List<Recipient>();
        }

        public string Subject { get; set; }

        public string Body { get; set; }

        public System.Collections.Generic.List<Recipient> Recipients { get; private set; }
    }
}
