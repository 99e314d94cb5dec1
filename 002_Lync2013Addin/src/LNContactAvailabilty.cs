/*
 * Exposes each Lync ContactAvailability value as a plain int behind the ILContactAvailability
 * interface, so callers can compare availability codes without referencing the Lync client model
 * types. Every property converts its enum member with Convert.ToInt32 on each read, and no state
 * is held.
 */
using LyncAddin.LyncNativeInterfaces;
using Microsoft.Lync.Model;
using System;

namespace Lync2013Addin
{
    /// <summary>
    /// Holds no fields, so all instances return the same numbers and any instance can be shared.
    /// </summary>
    public class LNContactAvailabilty : ILContactAvailability
    {
        public int None
        {
            get
            {
                // The enum has no implicit conversion to int, so the object overload is taken: the
                // value is boxed and converted through IConvertible to its underlying number,
                // which follows the Lync SDK's definition.
                return Convert.ToInt32(ContactAvailability.None);
            }
        }

        public int Invalid
        {
            get
            {
                return Convert.ToInt32(ContactAvailability.Invalid);
            }
        }

        public int Free
        {
            get
            {
                return Convert.ToInt32(ContactAvailability.Free);
            }
        }

        public int FreeIdle
        {
            get
            {
                return Convert.ToInt32(ContactAvailability.FreeIdle);
            }
        }

        public int Busy
        {
            get
            {
                return Convert.ToInt32(ContactAvailability.Busy);
            }
        }

        public int BusyIdle
        {
            get
            {
                return Convert.ToInt32(ContactAvailability.BusyIdle);
            }
        }

        public int DoNotDisturb
        {
            get
            {
                return Convert.ToInt32(ContactAvailability.DoNotDisturb);
            }
        }

        public int TemporarilyAway
        {
            get
            {
                return Convert.ToInt32(ContactAvailability.TemporarilyAway);
            }
        }

        public int Away
        {
            get
            {
                return Convert.ToInt32(ContactAvailability.Away);
            }
        }

        public int Offline
        {
            get
            {
                return Convert.ToInt32(ContactAvailability.Offline);
            }
        }
    }
}
