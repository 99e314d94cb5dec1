namespace LyncAddin
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// A presence of the Lync user: the availability as Lync reports it (a value within the band of a ContactAvailability),
    /// its band, the activities, and the custom busy status the add-in publishes while the user is in a call.
    /// The ContactAvailability values come from the native layer (NativeAPI.ContactAvailability).
    /// </summary>
    public class LyncPresenceState
    {
        /// <summary>
        /// The custom busy status "in a call".
        /// </summary>
        public const int InACallCustomStatus = 1;

        private static readonly string[] InACallActivities = { "on-the-phone", "in-a-conference" };

        private readonly List<string> activities = new List<string>();

        /// <summary>
        /// A presence of this availability.
        /// </summary>
        public LyncPresenceState(int availability)
        {
            Availability = availability;
            ContactAvailability = Band(availability);
        }

        /// <summary>
        /// A presence of this availability and these activities.
        /// </summary>
        public LyncPresenceState(int availability, IList<object> activityList)
            : this(availability)
        {
            activities.AddRange(activityList.Where(a => a != null).Select(a => a.ToString()));
            if (activities.Any(a => InACallActivities.Contains(a)))
            {
                LyncCustomStatus = InACallCustomStatus;
            }
        }

        private LyncPresenceState(int contactAvailability, int availability, int customStatus)
        {
            ContactAvailability = contactAvailability;
            Availability = availability;
            LyncCustomStatus = customStatus;
        }

        #region The presences the add-in publishes

        public static LyncPresenceState FREE
        {
            get { return new LyncPresenceState(NativeAPI.ContactAvailability.Free); }
        }

        /// <summary>
        /// No availability of the user's own: Lync goes back to the one it computes.
        /// </summary>
        public static LyncPresenceState NONE
        {
            get { return new LyncPresenceState(NativeAPI.ContactAvailability.None); }
        }

        public static LyncPresenceState INVALID
        {
            get { return new LyncPresenceState(NativeAPI.ContactAvailability.Invalid); }
        }

        /// <summary>
        /// Busy, with the custom status "in a call" (published with its custom status, as a do-not-disturb class presence).
        /// </summary>
        public static LyncPresenceState BUSY_IN_A_CALL
        {
            get { return new LyncPresenceState(NativeAPI.ContactAvailability.DoNotDisturb, NativeAPI.ContactAvailability.Busy, InACallCustomStatus); }
        }

        #endregion

        /// <summary>
        /// The availability value (as Lync has it, or to publish).
        /// </summary>
        public int Availability { get; private set; }

        /// <summary>
        /// The ContactAvailability band of the availability.
        /// </summary>
        public int ContactAvailability { get; private set; }

        /// <summary>
        /// The custom busy status; 0 for none.
        /// </summary>
        public int LyncCustomStatus { get; private set; }

        /// <summary>
        /// True when the presence says the user is in a call.
        /// </summary>
        public bool IsInACall()
        {
            return LyncCustomStatus == InACallCustomStatus && Availability >= NativeAPI.ContactAvailability.Busy
                && Availability < NativeAPI.ContactAvailability.TemporarilyAway;
        }

        /// <summary>
        /// The presence as the add-in names it.
        /// </summary>
        public string AvailabilityString()
        {
            LyncNativeInterfaces.ILContactAvailability a = NativeAPI.ContactAvailability;
            if (IsInACall()) return "In A Call";
            if (ContactAvailability == a.Free) return "available";
            if (ContactAvailability == a.FreeIdle) return "inactive";
            if (ContactAvailability == a.Busy || ContactAvailability == a.BusyIdle) return "busy";
            if (ContactAvailability == a.DoNotDisturb) return "do not disturb";
            if (ContactAvailability == a.TemporarilyAway) return "be right back";
            if (ContactAvailability == a.Away) return "away";
            if (ContactAvailability == a.Offline) return "offline";
            return "unknown";
        }

        /// <summary>
        /// The band (the highest ContactAvailability value not above it) of an availability value.
        /// </summary>
        private static int Band(int availability)
        {
            LyncNativeInterfaces.ILContactAvailability a = NativeAPI.ContactAvailability;
            if (availability < a.None)
            {
                return a.Invalid;
            }
            int[] bands = { a.None, a.Free, a.FreeIdle, a.Busy, a.BusyIdle, a.DoNotDisturb, a.TemporarilyAway, a.Away, a.Offline };
            return bands.Where(b => b <= availability).DefaultIfEmpty(a.None).Max();
        }

        public override string ToString()
        {
            return AvailabilityString() + " (" + Availability + ")";
        }
    }
}
