namespace DesktopIntegration.Adapter
{
    /// <summary>An error the adapter reports to its client.</summary>
    public class AdapterError
    {
        public string ErrorMessage { get; private set; }

        public AdapterError(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }
    }
}
