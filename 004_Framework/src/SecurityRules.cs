namespace Framework
{
    /// <summary>
    /// The security settings a provider works with (IProvider.GetSecurityRules): signalling transport and certificate checks.
    /// </summary>
    public class SecurityRules
    {
        public SignalProtocol SignalProtocol { get; set; }

        public bool ValidateServerCertificate { get; set; }

        public bool UseIdentityCertificate { get; set; }
    }
}
