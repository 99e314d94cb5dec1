namespace Framework
{
    public interface IConversationTabSettingsHandler
    {
        // Pass the new value and handle any reset on the conversation tabs
        void HandleTabRegistryChange(bool newValue);

        // Informs about the state of the tabs framework. Maybe in settings change
        bool IsTabbedConversationsEnabled { get; }
    }
}
