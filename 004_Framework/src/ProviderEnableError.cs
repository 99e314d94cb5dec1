/*
 * Fourteen values that give the provider enable outcome through IProvider.GetProviderEnableError;
 * None, value 0, is the default.
 */
namespace Framework
{
    public enum ProviderEnableError
    {
        None,
        DifferentExtension,
        InvalidLoginCredentials,
        ExtensionInUse,
        ServerUnreachable,
        NoAudioDevices,
        SipEndpointTcpCM323SC,
        LoginError,
        AnotherEngineAppIsRunning,
        OneXRunningForOtherUsers,
        EngineNotAvailable,
        ConnectionLost,
        InternalError,
        ModeNotAvailable
    };

}
