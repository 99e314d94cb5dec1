namespace AudioInterface
{
    /// <summary>
    /// The roles an audio device plays: keys of the device dictionary handed to the provider (IProvider.SetAudioDevices)
    /// </summary>
    public enum Type
    {
        PLAYBACK,
        RECORDING,
        ALERTING,
        SECONDARY_ALERTING
    }
}
