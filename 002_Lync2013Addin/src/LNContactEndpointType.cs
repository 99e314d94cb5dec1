/*
 * Exposes the Lync SDK's ContactEndpointType values as plain integers through
 * ILContactEndpointType, so callers can compare endpoint types as int. Each property casts one
 * enum member and holds no state.
 */
using LyncAddin;
using Microsoft.Lync.Model;

namespace Lync2013Addin
{
    public class LNContactEndpointType : LyncAddin.LyncNativeInterfaces.ILContactEndpointType
    {
        public int Invalid
        {
            get { return (int)ContactEndpointType.Invalid; }
        }

        public int WorkPhone
        {
            get { return (int)ContactEndpointType.WorkPhone; }
        }

        public int MobilePhone
        {
            get { return (int)ContactEndpointType.MobilePhone; }
        }

        public int HomePhone
        {
            get { return (int)ContactEndpointType.HomePhone; }
        }

        public int OtherPhone
        {
            get { return (int)ContactEndpointType.OtherPhone; }
        }

        public int Lync
        {
            get { return (int)ContactEndpointType.Lync; }
        }

        public int VoiceMail
        {
            get { return (int)ContactEndpointType.VoiceMail; }
        }
    }
}
