/*
 * Holds one mail recipient's address, optional display name and recipient type, and converts them
 * into the MAPI interop recipient descriptor used by MapiMailMessage.
 */
namespace Framework
{
    public class Recipient
    {
        public string Address;
        public string DisplayName;
        /// <summary>
        /// Constructors that take no recipient type leave this as To.
        /// </summary>
        public MapiMailMessage.RecipientType RecipientType = MapiMailMessage.RecipientType.To;

        public Recipient(string address)
        {
            Address = address;
        }

        public Recipient(string address, string displayName)
        {
            Address = address;
            DisplayName = displayName;
        }

        public Recipient(string address, MapiMailMessage.RecipientType recipientType)
        {
            Address = address;
            RecipientType = recipientType;
        }

        public Recipient(string address, string displayName, MapiMailMessage.RecipientType recipientType)
        {
            Address = address;
            DisplayName = displayName;
            RecipientType = recipientType;
        }

        internal MapiMailMessage.MAPIHelperInterop.MapiRecipDesc GetInteropRepresentation()
        {
            MapiMailMessage.MAPIHelperInterop.MapiRecipDesc interopObj = new MapiMailMessage.MAPIHelperInterop.MapiRecipDesc();

            // With no display name, the address is placed in Name and the interop Address is left
            // unset.
            if (DisplayName == null)
            {
                interopObj.Name = Address;
            }
            else
            {
                interopObj.Name = DisplayName;
                interopObj.Address = Address;
            }
            // The enum's numeric value is passed straight through as the MAPI recipient class.
            interopObj.RecipientClass = (int)RecipientType;

            return interopObj;
        }
    }
}
