/*
 * Reads a Lync contact's custom activity entries and copies each locale id and text pair into a
 * new list of ICustomActivityString values.
 */
using System;
using System.Collections.Generic;
using Microsoft.Lync.Model;
using Galdevia.UCA.PresenceNotificationService.Contract.Interfaces;

namespace Lync2013Addin
{
    public static class CustomActivityTranslator
    {
        public static List<ICustomActivityString> GetCustomActivityStrings(Contact contact)
        {
            List<ICustomActivityString> stringReturnList = new List<ICustomActivityString>();

            try
            {
                List<object> activities = (List<object>)contact.GetContactInformation(ContactInformationType.CustomActivity);

                if (activities != null)
                {
                    foreach (Object o in activities)
                    {
                        Microsoft.Lync.Model.LocaleString ls = o as LocaleString;
                        ICustomActivityString cas = new LyncAddin.CustomActivityString() { LocaleId = ls.LocaleId, Value = ls.Value };

                        stringReturnList.Add(cas);
                    }
                }
            }
            catch (ItemNotFoundException)
            {
            }

            // When the lookup returns null or throws ItemNotFoundException, the caller still gets
            // a list, just an empty one, never null.
            return stringReturnList;
        }
    }
}
