namespace Lync2013Addin
{
    /// <summary>
    /// The UI themes of the configuration's "UI Theme" setting (Framework.Constants.UITheme, 2, is the default).
    /// </summary>
    public enum CustomTheme
    {
        DARK = 1,
        MICROSOFTDEFAULT = 2
    }
}
