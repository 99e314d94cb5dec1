namespace Framework
{
    /// <summary>
    /// The provider types of the Aura platform (Communication Manager): computer (cm323), phone (cm323sc), telecommuter.
    /// </summary>
    public static class CM
    {
        public const string CM323 = Constants.PROVIDER_TYPE_CM323;
        public const string C323SC = Constants.PROVIDER_TYPE_CM323SC;
        public const string CM_TELECOMMUTER = Constants.PROVIDER_TYPE_TELECOMMUTER;
        public const string CM_PLATFORM_TYPE = Constants.PLATFORM_AURA;
    }

    /// <summary>
    /// The device types an agent (the user) can use.
    /// </summary>
    public static class UDC
    {
        public const string AGENT_DEVICE_TYPE_COMPUTER = Constants.DEVICE_TYPE_COMPUTER;
        public const string AGENT_DEVICE_TYPE_PHONE = Constants.DEVICE_TYPE_PHONE;
        public const string AGENT_DEVICE_TYPE_TELECOMMUTER = Constants.DEVICE_TYPE_TELECOMMUTER;
    }
}
