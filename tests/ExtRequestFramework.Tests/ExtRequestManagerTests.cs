using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using CommonServiceLocator;
using ExtRequestFramework;
using Framework;
using Galdevia.UCA.Logger;
using Galdevia.UCA.URIHandler;
using Moq;
using Xunit;

namespace ExtRequestFramework.Tests
{
    /// <summary>
    /// Launch requests reach ExtRequestManager as the program hands them on: the command line of a second launch
    /// (SingleInstanceManager.OnStartupNextInstance -> Controller.HandleURL -> ExtRequestManager.HandleURL), and a participant
    /// URI from the conversation manager (HandleTelURIRequest). 007's contact and conversation managers don't build yet:
    /// Moq stands in for those two Framework interfaces; the URI handler is the program's own.
    /// </summary>
    public class ExtRequestManagerTests
    {
        /// <summary>
        /// Answers the same logger for every type and key.
        /// </summary>
        private class LoggerLocator : ServiceLocatorImplBase
        {
            private static readonly ILogger logger = new Logger();
            protected override object DoGetInstance(Type serviceType, string key) { return logger; }
            protected override IEnumerable<object> DoGetAllInstances(Type serviceType) { yield return logger; }
        }

        private readonly Mock<IConversationManager> conversations = new Mock<IConversationManager>();
        private readonly Dictionary<string, Mock<IContact>> contacts = new Dictionary<string, Mock<IContact>>();
        private readonly ExtRequestManager manager;

        public ExtRequestManagerTests()
        {
            // The provider is process-wide. Each test instance sets it again before building the
            // manager.
            ServiceLocator.SetLocatorProvider(() => new LoggerLocator());

            // every URI resolves to one contact per address, known by its sip: uri
            Mock<IContactManager> contactManager = new Mock<IContactManager>();
            // Contacts are cached by the URI string, so repeated lookups give the same mock. The
            // tests rely on this to compare callees by reference.
            contactManager.Setup(m => m.GetContact(It.IsAny<AddinURI>())).Returns((AddinURI uri) =>
            {
                Mock<IContact> contact;
                if (!contacts.TryGetValue(uri.Uri, out contact))
                {
                    contact = new Mock<IContact>();
                    // DTMFString keeps what is assigned and starts as null, which the participant
                    // test asserts.
                    contact.SetupProperty(c => c.DTMFString);
                    contact.Setup(c => c.SipUri).Returns(AddinURI.Create(uri.IsSip ? uri.Uri : "sip:" + uri.Uri.Replace("tel:", "") + "@example.com"));
                    contact.Setup(c => c.GetDeviceTypeByNumber(It.IsAny<AddinURI>())).Returns("Work");
                    contacts[uri.Uri] = contact;
                }
                return contact.Object;
            });

            // ExtRequestManager's constructor copies the bootstrapper's managers, PreferredDeviceManager among them: a class with
            // WPF fields that Mono can't load. So the manager is made here with the two managers the constructor sets and a URI
            // handler started with the verbs Enable() starts it with (for any provider but "iporest", which needs PreferredDeviceManager).
            manager = (ExtRequestManager)FormatterServices.GetUninitializedObject(typeof(ExtRequestManager));
            URIHandler uriHandler = new URIHandler();
            foreach (var field in new Dictionary<string, object> { { "myConversationManager", conversations.Object }, { "myContactManager", contactManager.Object }, { "uriHandler", uriHandler } })
            {
                typeof(ExtRequestManager).GetField(field.Key, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, field.Value);
            }
            manager.Initialize();
            uriHandler.Start(new[] { URIHandlerVerbType.NONE, URIHandlerVerbType.CALL, URIHandlerVerbType.MESSAGE }, false);
        }

        private IContact Contact(string uri)
        {
            return contacts[uri].Object;
        }

        [Fact]
        public void SecondLaunch_TelUri_PlacesAudioCallWithDigitsAndContext()
        {
            // The contact must be looked up under the number alone. The digits after the comma
            // become DTMFString, and the context value is the last argument of the call.
            manager.HandleURL(new[] { "tel:+13035551234,4321?context=crm42" });

            IContact callee = Contact("tel:+13035551234");
            Assert.Equal("4321", callee.DTMFString);
            conversations.Verify(c => c.MakeCallFromContactCard(It.Is<ContactDictionary>(d => d.Count == 1 && d[callee.SipUri] == callee), "Work", false, "crm42"), Times.Once());
        }

        [Fact]
        public void SecondLaunch_CallVerbWithVideoMode_PlacesVideoCall()
        {
            manager.HandleURL(new[] { "/call", "sip:alice@example.com?video" });

            IContact callee = Contact("sip:alice@example.com");
            // "?video" makes the third argument true. Without a context the last argument is "",
            // not null.
            conversations.Verify(c => c.MakeCallFromContactCard(It.Is<ContactDictionary>(d => d.Single().Value == callee), "Work", true, ""), Times.Once());
        }

        [Fact]
        public void SecondLaunch_ImUri_StartsOneImConversationWithEachParticipantOnce()
        {
            // Alice appears twice but must be in the dictionary once.
            manager.HandleURL(new[] { "im:<sip:alice@example.com><sip:bob@example.com><sip:alice@example.com>" });

            conversations.Verify(c => c.StartIMConversation(
                It.Is<ContactDictionary>(d => d.Count == 2 && d.Values.Contains(Contact("sip:alice@example.com")) && d.Values.Contains(Contact("sip:bob@example.com"))),
                "AutomationModalities=InstantMessage"), Times.Once());
            conversations.Verify(c => c.MakeCallFromContactCard(It.IsAny<ContactDictionary>(), It.IsAny<string>(), It.IsAny<bool>(), It.IsAny<string>()), Times.Never());
        }

        [Fact]
        public void ConversationManagerRequest_ParticipantTelUri_PlacesAudioCall()
        {
            manager.HandleTelURIRequest("tel:+13035559876");

            IContact callee = Contact("tel:+13035559876");
            Assert.Null(callee.DTMFString);
            conversations.Verify(c => c.MakeCallFromContactCard(It.Is<ContactDictionary>(d => d.Single().Value == callee), "Work", false, ""), Times.Once());
        }

        [Fact]
        public void MalformedOrUnsupportedUris_AreRejected_WithoutACall()
        {
            Assert.False(ExtRequestManager.IsSupportedURL("tel:"));
            Assert.True(ExtRequestManager.IsSupportedURL("tel:+13035551234"));

            manager.HandleURL(new[] { "tel:" });
            manager.HandleTelURIRequest("mailto:bob@example.com");

            // The rejected URIs must not even reach the contact lookup.
            Assert.Empty(contacts);
            conversations.VerifyNoOtherCalls();
        }
    }
}
