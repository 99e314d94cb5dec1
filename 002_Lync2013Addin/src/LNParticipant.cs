/*
 * Wraps a native Lync client participant behind ILParticipant and exposes it both typed and as a
 * plain object.
 */
using System;
using LyncAddin.LyncNativeInterfaces;
using Microsoft.Lync.Model.Conversation;

/// <summary>
/// Participant class that interfaces with the Lync client
/// </summary>
namespace Lync2013Addin
{
    public class LNParticipant : ILParticipant
    {
        private const string LOGTAG = "LNParticipant: ";
        public Participant NativeParticipant { get; set; }
        public LNParticipant(Participant con)
        {
            NativeParticipant = con;
        }

        public Object NativeObject
        {
            get
            {
                return NativeParticipant;
            }
        }

        /// <summary>
        /// Two wrappers are equal when their wrapped participants are equal, and GetHashCode uses
        /// the same participant, which keeps them consistent for hashed collections.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj != null
                && obj is LNParticipant
                && NativeParticipant.Equals(((LNParticipant)obj).NativeParticipant);
        }

        public override int GetHashCode()
        {
            return NativeParticipant.GetHashCode();
        }
    }
}
