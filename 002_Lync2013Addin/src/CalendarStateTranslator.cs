/*
 * Converts a calendar state reported by the Lync client model into the same-named value of the
 * add-in's own contract enum. Other code can then consume that value without the Lync types.
 * Translate is a single stateless static switch with no fields or side effects.
 */
namespace Lync2013Addin
{
    using Microsoft.Lync.Model;

    /// <summary>
    /// Translates Lync's Native ContactCalendarState to our own ContactCalendarState
    /// </summary>
    public static class CalendarStateTranslator
    {

        /// <summary>
        /// Maps each of the nine named Lync states one to one onto the contract member with the
        /// same name. For example, WorkingElsewhere yields WorkingElsewhere and NoData yields
        /// NoData.
        /// </summary>
        public static Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState Translate(Microsoft.Lync.Model.ContactCalendarState state)
        {
            Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState result;

            switch (state)
            {
                // An explicit None and an unrecognised value both come back as None. A None result
                // therefore does not tell the caller which of the two it received.
                case Microsoft.Lync.Model.ContactCalendarState.None:
                    result = Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState.None;
                    break;
                case Microsoft.Lync.Model.ContactCalendarState.Free:
                    result = Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState.Free;
                    break;
                case Microsoft.Lync.Model.ContactCalendarState.Tentative:
                    result = Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState.Tentative;
                    break;
                case Microsoft.Lync.Model.ContactCalendarState.Busy:
                    result = Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState.Busy;
                    break;
                case Microsoft.Lync.Model.ContactCalendarState.OutOfOffice:
                    result = Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState.OutOfOffice;
                    break;
                case Microsoft.Lync.Model.ContactCalendarState.WorkingElsewhere:
                    result = Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState.WorkingElsewhere;
                    break;
                case Microsoft.Lync.Model.ContactCalendarState.BusyIdle:
                    result = Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState.BusyIdle;
                    break;
                case Microsoft.Lync.Model.ContactCalendarState.Offline:
                    result = Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState.Offline;
                    break;
                case Microsoft.Lync.Model.ContactCalendarState.NoData:
                    result = Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState.NoData;
                    break;

                // Catches any value outside the nine listed cases, such as an integer cast to the
                // enum, and reports it as None rather than throwing.
                default:
                    result = Galdevia.UCA.PresenceNotificationService.Contract.Enums.ContactCalendarState.None;
                    break;

            }

            return result;
        }
       
    }
}
