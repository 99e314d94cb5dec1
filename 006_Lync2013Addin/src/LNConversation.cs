/*
 * Wraps a Lync Model Conversation behind ILConversation so the rest of the add-in can hold and
 * compare conversations through the interface. It also exposes the Lync ContactAvailability values
 * as plain ints through ILContactAvailability. Equality and hashing go to the wrapped
 * conversation, so wrappers created separately for the same Lync conversation act as one key.
 */
using LyncAddin.LyncNativeInterfaces;
using Microsoft.Lync.Model;
using Microsoft.Lync.Model.Conversation;

namespace Lync2013Addin
{
    public class LNConversation : ILConversation
    {
        private const string LOGTAG = "LNConversation: ";
        #region Constructors
        public LNConversation(Conversation con)
        {
            this.NativeConversation = con;
        }
        #endregion

        public Conversation NativeConversation
        {
            get;
            set;
        }

        public object NativeObject
        {
            get { return NativeConversation; }
        }

        /// <summary>
        /// Two wrappers are equal when they wrap the same native conversation, and any object that
        /// is not an LNConversation gives false. This matters because LNConversationUtils creates a
        /// fresh wrapper on every event and every lookup.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj != null && obj is LNConversation && NativeConversation.Equals(((LNConversation)obj).NativeConversation);
        }

        /// <summary>
        /// Returns the native conversation's hash so that it stays consistent with Equals, which
        /// compares the same native object.
        /// </summary>
        public override int GetHashCode()
        {
            return NativeConversation.GetHashCode();
        }

        public void End()
        {
            NativeConversation.End();
        }
    }
    #region Conv Availability
    /// <summary>
    /// Each property casts the matching ContactAvailability member to int. Callers can then compare
    /// availability codes without referencing the Lync enum type.
    /// </summary>
    public class LNContactAvailabilty: ILContactAvailability
    {
        public int None
        {
            get { return (int)ContactAvailability.None; }
        }

        public int Invalid
        {
            get { return (int)ContactAvailability.Invalid; }
        }

        public int Free
        {
            get { return (int)ContactAvailability.Free; }
        }

        public int FreeIdle
        {
            get { return (int)ContactAvailability.FreeIdle; }
        }

        public int Busy
        {
            get { return (int)ContactAvailability.Busy; }
        }

        public int BusyIdle
        {
            get { return (int)ContactAvailability.BusyIdle; }
        }

        public int DoNotDisturb
        {
            get { return (int)ContactAvailability.DoNotDisturb; }
        }

        public int TemporarilyAway
        {
            get { return (int)ContactAvailability.TemporarilyAway; }
        }

        public int Away
        {
            get { return (int)ContactAvailability.Away; }
        }

        public int Offline
        {
            get { return (int)ContactAvailability.Offline; }
        }
    }
    #endregion
}
