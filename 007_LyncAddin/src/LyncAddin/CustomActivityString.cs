namespace LyncAddin
{
    using Galdevia.UCA.PresenceNotificationService.Contract.Interfaces;

    /// <summary>
    /// A contact's custom activity (its own presence text) in one language.
    /// </summary>
    public class CustomActivityString : ICustomActivityString
    {
        public int LocaleId { get; set; }

        public string Value { get; set; }

        public override string ToString()
        {
            return LocaleId + ":" + (Value != null ? Value : "null");
        }
    }
}
