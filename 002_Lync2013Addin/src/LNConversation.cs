/*
 * Wraps a native Lync client conversation behind ILConversation and exposes it both typed and as a
 * plain object. Equality and hashing defer to the wrapped conversation, so two wrappers around the
 * same native conversation compare equal and hash alike.
 */
using System;
using LyncAddin.LyncNativeInterfaces;
using System.Diagnostics;
using Microsoft.Practices.ServiceLocation;
using Galdevia.UCA.Logger;

namespace Lync2013Addin
{
    public class LNConversation : ILConversation
    {
        private const string LOGTAG = "LNConversation: ";
        public Microsoft.Lync.Model.Conversation.Conversation NativeConversation { get; set; }
        public LNConversation(Microsoft.Lync.Model.Conversation.Conversation con)
        {
            NativeConversation = con;
        }

        public Object NativeObject
        {
            get
            {
                return NativeConversation;
            }
        }

        public override bool Equals(object obj)
        {
            return obj != null
                && obj is LNConversation
                && NativeConversation.Equals(((LNConversation)obj).NativeConversation);
        }

        public override int GetHashCode()
        {
            return NativeConversation.GetHashCode();
        }

        public void End()
        {
            // Any exception from the client while ending the conversation is logged at Verbose
            // level and is not passed back to the caller.
            try
            {
                NativeConversation.End();
            }
            catch (Exception)
            {
                ServiceLocator.Current.GetInstance<ILogger>().Write(TraceEventType.Verbose, LOGTAG + "Lync Client error on native window close ");
            }
        }
    }
}
