/*
 * Wraps the Lync client's signed-in user behind the add-in's ILSelf interface, exposing its first
 * email address, its contact and the publishing of its presence. SetPresence turns a
 * LyncPresenceState into a dictionary of publishable items, and UpdatePresence does the same from
 * an availability string. Each then starts an asynchronous publish whose callback polls for
 * completion for about 300 ms before calling EndPublishContactInformation. SetPresence also writes
 * to the shared LyncPresenceManager, telling it how many busy events to expect and asking it which
 * exceptions come from Lync.
 */
using System;
using System.Collections.Generic;
using LyncAddin;
using Microsoft.Lync.Model;
// using LyncAddin.NativeAPI; (NativeAPI is a static class; it is named in full where used)
using LyncAddin.LyncNativeInterfaces;
using PhoneBook;
using System.Windows;
using System.Threading;
using OneXSip.Dialogs.RedirectDialogBox;

using OneXSip.Dialogs.SIPP911;

namespace Lync2013Addin
{
    /// <summary>
    /// Equality and hashing go through the wrapped Self, so two wrappers around the same Self
    /// compare equal.
    /// </summary>
    public class LNSelf : LyncAddin.LyncNativeInterfaces.ILSelf  
    {
        /// <summary>
        /// Prefix added to every log message written by this class.
        /// </summary>
        private const string LOGTAG = "LNSelf: ";
        
        /// <summary>
        /// Equals, GetHashCode, Contact and both publish methods dereference this without a null
        /// check, while Email tolerates null.
        /// </summary>
        public Microsoft.Lync.Model.Self NativeSelf { get; set; }
        /// <summary>
        /// Shared with the rest of the add-in; SetPresence sets OutstandingBusyEvents on it and
        /// uses it to classify exceptions.
        /// </summary>
        private LyncPresenceManager myPresenceManager;

        public LNSelf(Microsoft.Lync.Model.Self s, LyncPresenceManager pm)
        {
            NativeSelf = s;
            myPresenceManager = pm;
        }

        public override bool Equals(object obj)
        {
            if (obj != null && obj is LNSelf && NativeSelf.Equals(((LNSelf)obj).NativeSelf))
            {
                return (true);

            }
            return (false);
        }

        public override int GetHashCode()
        {
            // Hashing the wrapped object keeps this consistent with Equals.
            return NativeSelf.GetHashCode();
        }

        public string Email
        {
            get
            {
                if (NativeSelf != null && NativeSelf.Contact != null)
                {
                    // The value comes back as an object; if it is not an IList, the as cast yields
                    // null and the property returns string.Empty.
                    System.Collections.IList emails = NativeSelf.Contact.GetContactInformation(ContactInformationType.EmailAddresses) as System.Collections.IList;
                    if (emails != null && emails.Count > 0)
                    {
                        // Only the first address is used, converted to text whatever its stored
                        // type.
                        return Convert.ToString(emails[0]);
                    }
                }
                return string.Empty;
            }
        }

        public LyncAddin.LyncNativeInterfaces.ILContact Contact
        {
            get
            {
                // A new wrapper is built on every read.
                return new LNContact(NativeSelf.Contact);
            }
        }

       

        public void SetPresence(LyncPresenceState state)
        {
            Dictionary<PublishableContactInformationType, object> availabilities = new Dictionary<PublishableContactInformationType, object>();

            // The state's numeric availability is cast to the Lync enum so it can be compared with
            // the named values below.
            Microsoft.Lync.Model.ContactAvailability availabilityValue = (Microsoft.Lync.Model.ContactAvailability)state.ContactAvailability;
            
                // Availability is published only for Free, DoNotDisturb or None. For any other
                // value, and no custom status, the dictionary stays empty and is still passed to
                // the publish call.
                if (availabilityValue.Equals(Microsoft.Lync.Model.ContactAvailability.Free)         //3500
                    || availabilityValue.Equals(Microsoft.Lync.Model.ContactAvailability.DoNotDisturb)//6500
                    || availabilityValue.Equals(Microsoft.Lync.Model.ContactAvailability.None)              //0
                    )
                {

                    // Publishes state.Availability as the value, not the cast availabilityValue.
                    availabilities.Add(Microsoft.Lync.Model.PublishableContactInformationType.Availability, state.Availability);

                }

                // Custom busy status needs both DoNotDisturb and a positive code. For example,
                // DoNotDisturb with LyncCustomStatus 1 publishes two items, and with 0 publishes
                // only availability.
                if (availabilityValue.Equals(Microsoft.Lync.Model.ContactAvailability.DoNotDisturb)      //6500
                    && state.LyncCustomStatus > 0)
                {
                    availabilities.Add(Microsoft.Lync.Model.PublishableContactInformationType.CustomBusyStatus, state.LyncCustomStatus);
                    // Tells the presence manager to expect two change notifications for this
                    // single publication.
                    myPresenceManager.OutstandingBusyEvents = 2;// both - availability and custom status

                }


                try
                {
                    // The callback captures state for logging. Exceptions thrown synchronously by
                    // the begin call fall to the catch blocks below, not to the callback.
                    NativeSelf.BeginPublishContactInformation(availabilities, result =>
                    {
                        try
                        {

                            int count = 0;
                            // Polls at most three times. With count at 0, 1 and 2 it sleeps 100 ms
                            // each; at 3 it logs the failure and breaks, about 300 ms in all.
                            while (!result.IsCompleted)
                            {
                                if (count > 2)
                                {
                                    Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Fail to set user presence. Current user presence Availability=" + state.AvailabilityString() + "; CustomStatus=" + state.LyncCustomStatus + "  " + state.Availability);
                                    break;
                                }

                                Thread.Sleep(100);

                                count++;
                            }

                            // Reached even after the timeout break; a LyncClientException from
                            // here is logged by the inner catch.
                            NativeSelf.EndPublishContactInformation(result);
                            // The success message is written only if the operation had completed
                            // by this point.
                            if (result.IsCompleted)
                            {
                                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Successfully set user presence to: Availability=" + state.AvailabilityString() + "; CustomStatus=" + state.LyncCustomStatus + "  " + state.Availability);
                            }
                        }
                        catch (Microsoft.Lync.Model.LyncClientException)
                        {
                            Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "SetPresence: Error PublishContactInformation. Got COM Exception !");
                        }
                    }, null);

                }
                catch (Microsoft.Lync.Model.ItemNotFoundException itemNotFound)
                {
                    // ItemNotFoundException is logged, not rethrown.
                    Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, itemNotFound,
                       LOGTAG + "PublishContactInformation failed: Availability=" + state.AvailabilityString() + "; CustomStatus=" + state.LyncCustomStatus + ".");
                }
                catch (Microsoft.Lync.Model.LyncClientException clientException)
                {
                    Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, clientException,
                      LOGTAG + "PublishContactInformation failed: Availability=" + state.AvailabilityString() + "; CustomStatus=" + state.LyncCustomStatus);
                }
                catch (SystemException e)
                {
                    // Lync-related system exceptions are logged; any other is rethrown with its
                    // original stack.
                    if (myPresenceManager.IsLyncException(e))
                    {
                        Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, e,
                                                                    LOGTAG + "PublishContactInformation failed: Availability=" + state.AvailabilityString() + "; CustomStatus=" + state.LyncCustomStatus);
                    }
                    else
                    {
                        throw;
                    }
                }
            
        }

        /// <summary>
        /// Publishes only the Availability item, parsed from a string by ContactAvailabilityHelper.
        /// It never sets a custom status or OutstandingBusyEvents.
        /// </summary>
        public void UpdatePresence(string parm)
        {
            Dictionary<PublishableContactInformationType, object> availabilities = new Dictionary<PublishableContactInformationType, object>();


            Microsoft.Lync.Model.ContactAvailability availabilityValue = (Microsoft.Lync.Model.ContactAvailability)LyncAddin.ContactAvailabilityHelper.GetContactAvailabity(parm);
            // Stores the enum value itself, unlike SetPresence, which stores state.Availability.
            availabilities.Add(Microsoft.Lync.Model.PublishableContactInformationType.Availability, availabilityValue);

       
            try
            {
                NativeSelf.BeginPublishContactInformation(availabilities, result =>
                {
                  
                        // The same polling as SetPresence, up to three 100 ms sleeps before
                        // logging and breaking.
                        int count = 0;
                        while (!result.IsCompleted)
                        {
                            if (count > 2)
                            {
                                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, LOGTAG + "Fail to set user presence. Current user presence Availability " + parm);
                                break;
                            }

                            Thread.Sleep(100);

                            count++;
                        }

                        // Here only the end call is guarded; the polling loop runs outside any
                        // try.
                        try
                        {
                            NativeSelf.EndPublishContactInformation(result);
                            if (result.IsCompleted)
                            {
                                // Success is recorded in the AutomationManager log file instead of
                                // the ILogger.
                                LyncAddin.AutomationManager.UpdateLogFile(LOGTAG + ".UpdatePresence " + parm);
                            }
                        }
                        catch (Microsoft.Lync.Model.LyncClientException ex)
                        {
                            Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, ex,
                               LOGTAG + ".PublishContactInformation failed: Availability " + parm);
                        }

                }, null);

            }
          
            catch (Microsoft.Lync.Model.LyncClientException ex2)
            {
                // Only LyncClientException is caught here; any other exception from the begin call
                // reaches the caller.
                Microsoft.Practices.ServiceLocation.ServiceLocator.Current.GetInstance<Galdevia.UCA.Logger.ILogger>().Write(System.Diagnostics.TraceEventType.Verbose, ex2,
                   LOGTAG + ".PublishContactInformation failed: Availability " + parm);
            }
        }

    }
}
