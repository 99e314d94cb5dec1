namespace LyncAddin
{
    /// <summary>
    /// Base of the add-in's entry point. The program's Main lives in the client-specific subclass
    /// (Lync2013Addin.EntryPoint), which starts its SingleInstanceManager.
    /// </summary>
    public class EntryPoint
    {
        /// <summary>
        /// Constructed only through the subclass; use its Main instead.
        /// </summary>
        protected EntryPoint()
        {
        }
    }
}
