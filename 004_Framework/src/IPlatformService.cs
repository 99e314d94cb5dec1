/*
 * Describes a platform that maps device type strings to provider types, returns a provider for
 * each type and exposes a feature policy. It can switch mode to a new device type, passing a
 * telecommuter number.
 */
namespace Framework
{
    public interface IPlatformService
    {
        void Initialize();
        bool IsActiveConfig { get; }
        string Type { get; }
        ProviderType GetProviderType(string newDeviceType);
        bool SwitchMode(string newDeviceType, Tel telecommuterNumber);
        bool ChangeProviderTypeOnEnable();
        bool SupportsMultipleModes { get; }
        IFeaturePolicy FeaturePolicy { get; }
        IProvider ActiveProvider { get; set; }
        bool SupportsDeviceType(string deviceType);
        IProvider GetProvider(ProviderType providerType);
    }
}
