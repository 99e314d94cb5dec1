using System;

namespace Lync2013Addin
{
    /// <summary>
    /// An error of the add-in itself, e.g. no Lync client to talk to.
    /// </summary>
    public class AddinException : Exception
    {
        public AddinException(string message)
            : base(message)
        {
        }
    }
}
