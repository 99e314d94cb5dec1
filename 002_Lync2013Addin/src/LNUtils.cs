/*
 * Implements the ILUtils hooks that the shared add-in code calls for Lync 2013. It unwraps
 * localized strings and builds a large-photo presence indicator for incoming-call toasts. It also
 * connects the running Lync client's conversation manager, contact manager and self object to the
 * managers held by the bootstrapper. InitNativeClient casts those managers to the concrete add-in
 * types, so the bootstrapper must already hold them.
 */
using System;
using System.Windows;
using Microsoft.Lync.Model;
using Microsoft.Lync.Controls;
using LyncAddin.LyncNativeInterfaces;

namespace Lync2013Addin
{
    public class LNUtils : ILUtils
    {
        private const string LOGTAG = "LNUtils: ";

        /// <summary>
        /// Source of the manager instances that InitNativeClient fills in with native Lync objects.
        /// </summary>
        private LyncBootstrapper myBootstrapper;

        public LNUtils(LyncBootstrapper bootstrapper)
        {
            myBootstrapper = bootstrapper;
        }


        /// <summary>
        /// Returns an empty string for null or for any object that is not a LocaleString.
        /// </summary>
        public string GetLocalStringValue(object s)
        {
            if (s is LocaleString)
                return ((LocaleString)s).Value;

            return "";
        }

        public void InitNativeClient()
        {
            try
            {
                // When no client is found or nobody is signed in, the catches below swallow the
                // exception and the managers keep whatever native objects they had before.
                LyncClient lyncclient = LyncClient.GetClient(false);
                if (lyncclient != null)
                {
                    // Each of these casts throws InvalidCastException if the bootstrapper holds a
                    // manager of another type. LNSelf receives the presence event handler together
                    // with the client's Self object.
                    LyncAddin.LyncAddinConversationManager lacm = (LyncAddin.LyncAddinConversationManager)myBootstrapper.ConversationManager;
                    lacm.NativeConversationManager = lyncclient.ConversationManager;
                    ((LyncAddin.LyncAddinContactManager)myBootstrapper.ContactManager).NativeContactManager = lyncclient.ContactManager;
                    ((LyncAddin.LyncAddinContactManager)myBootstrapper.ContactManager).Myself = new LNSelf(lyncclient.Self, (LyncAddin.LyncPresenceManager)myBootstrapper.PresenceEventHandler);
                }

            }
            catch (ClientNotFoundException)
            {
            }
            catch (NotSignedInException)
            {
            }
        }
        // This function use the Lync Controls ( Lync SWA2013.11 ) to gets the image only.
        // returns Framework Element rather than Control ( Control inherits Framework Element ) so that we can return Grid instead of Control
        public FrameworkElement GetIncomingToastImage(String contactURI)
        {
           // Setting the contact URI as Source with Large photo mode makes the indicator show that
           // contact's photo. It is returned through the FrameworkElement return type.
           PresenceIndicator indicator = new PresenceIndicator();
            indicator.Source = contactURI;
            indicator.PhotoDisplayMode = PhotoDisplayMode.Large;
            return indicator;
        }


    }
}
