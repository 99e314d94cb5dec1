/*
 * Gives fixed integer codes for contact endpoint kinds through ILContactEndpointType: Invalid is
 * -1, and the work, mobile, home, other, Lync and voice-mail kinds are 0 to 5 in that order.
 */
using LyncAddin.LyncNativeInterfaces;
using LyncAddin.NativeAPI;
using Microsoft.Lync.Model;

namespace Lync2013Addin
{
    public class LNContactEndpointType : ILContactEndpointType
    {
        public int Invalid
        {
            get { return -1; }
        }
        public int WorkPhone
        {
            get { return 0; }
        }
        public int MobilePhone
        {
            get { return 1; }
        }
        public int HomePhone
        {
            get { return 2; }
        }
        public int OtherPhone
        {
            get { return 3; }
        }
        public int Lync
        {
            get { return 4; }
        }
        public int VoiceMail
        {
            get { return 5; }
        }
    }
}
