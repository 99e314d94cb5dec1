using System;
using Galdevia.UCA.URIHandler;

namespace Framework
{
    /// <summary>
    /// The event raised when URIChanged are handled by inbuilt Addin or Client.
    /// </summary>
    public class HandledURIChangedEventArgs : EventArgs
    {
        /// <summary>
        /// URIType
        /// </summary>
        public URIType URIType { get; private set; }

        /// <summary>
        /// IsHandled is true - when the URI type is handled by addin
        ///          is false - when the URI type is handled by client application if any. 
        /// </summary>
        public bool IsHandled { get; private set; }

        /// <summary>
        /// Constructor
        /// </summary>
        public HandledURIChangedEventArgs(URIType uriType, bool isHandled)
        {
            URIType = uriType;
            IsHandled = isHandled;
        }
    }
}
