using System;
using System.Collections.Generic;
using System.Reflection;
using CommonServiceLocator;
using Galdevia.Tests;
using LyncAddin;
using LyncAddin.LyncNativeInterfaces;
using Microsoft.Lync.Model;
using Xunit;

namespace Lync2013Addin.Tests
{
    /// <summary>
    /// The user's own presence around a call: LyncPresenceManager publishes "in a call" through the self (LNSelf) when a call
    /// starts and reads it back from the self contact, so that it gives the user's own availability back when the call is over.
    /// </summary>
    public class SelfPresenceTests : IDisposable
    {
        private readonly LyncClient client;
        private readonly TestHost host;

        public SelfPresenceTests()
        {
            TestLocator locator = new TestLocator();
            ServiceLocator.SetLocatorProvider(() => locator);
            client = LyncClient.Start("sip:me@galdevia.test");
            // This Free is the availability that has to come back once the call is over.
            client.Self.Contact.SetContactInformation(new Dictionary<ContactInformationType, object> { { ContactInformationType.Availability, ContactAvailability.Free } });
            host = new TestHost();
        }

        public void Dispose()
        {
            host.Dispose();
            LyncClient.Exit();
        }

        [Fact]
        public void DuringACall_TheSelfReadsInACall_AndAfterItTheUsersOwnAvailabilityIsBack()
        {
            LyncPresenceManager presence = new LyncPresenceManager(null, null, null);
            LNSelf self = new LNSelf(client.Self, presence);
            // LyncPresenceManager.GetCurrentPresenceState(self contact), the read behind IsInACall: its public callers reach the self
            // through LyncAddinContactManager, which Mono cannot load (its contact card is WPF)
            MethodInfo read = typeof(LyncPresenceManager).GetMethod("GetCurrentPresenceState", BindingFlags.NonPublic | BindingFlags.Instance, null, new[] { typeof(ILContact) }, null);
            // The private method is found by name and parameter type. If it is renamed or its
            // parameter changes, read is null and the Invoke throws NullReferenceException.
            Func<LyncPresenceState> current = () => (LyncPresenceState)read.Invoke(presence, new object[] { self.Contact });

            // PublishPresenceBusyOnThePhone, when the call starts
            self.SetPresence(LyncPresenceState.BUSY_IN_A_CALL);
            Assert.True(current().IsInACall());
            // The in-a-call state is published to Lync as Busy.
            Assert.Equal(ContactAvailability.Busy, client.Self.Contact.GetContactInformation(ContactInformationType.Availability));

            // ResetPresenceState, when it ends: only a presence read as "in a call" is withdrawn
            self.SetPresence(LyncPresenceState.NONE);
            Assert.False(current().IsInACall());
            // The reset restores the availability held before the call, which is Free here.
            Assert.Equal(ContactAvailability.Free, client.Self.Contact.GetContactInformation(ContactInformationType.Availability));
        }
    }
}
