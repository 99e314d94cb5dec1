namespace Framework
{
    /// <summary>
    /// The kind of CS1000 line a conversation is on
    /// </summary>
    public enum CS1KLineType
    {
        None,
        Primary,
        Bridged
    }
}
