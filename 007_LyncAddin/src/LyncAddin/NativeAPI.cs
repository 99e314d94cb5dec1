/*
 * Holds shared, replaceable implementations of the native client interfaces as static settable
 * properties, so calling code reaches availability values, contact and conversation helpers and
 * exception checks through one point.
 */
using Framework;
using Galdevia.UCA.Logger;
using Microsoft.Practices.ServiceLocation;
using LyncAddin.LyncNativeInterfaces;
using LyncAutomation;

namespace LyncAddin
{
    public static class NativeAPI
    {
        /// <summary>
        /// Each property starts null and must be assigned before any code reads it.
        /// </summary>
        public static ILContactAvailability ContactAvailability { get; set; }
        public static ILContactInformationType ContactInformationType { get; set; }
        public static ILContactEndpointType ContactEndpointType { get; set; }
        public static ILException CheckException { get; set; }
        public static ILUtils Utils { get; set; }
        public static ILContactUtils ContactUtils { get; set; }
        public static ILConversationUtils ConversationUtils { get; set; }
        public static ILNativeClient GetNativeClient { get; set; }
    }
}
