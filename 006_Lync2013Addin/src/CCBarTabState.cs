namespace Lync2013Addin
{
    // this states the possible states of the tab system
    public enum CCBarTabState
    {
        Unknown,
        NonTabbed,
        Host,
        Tabbed
    }
}
