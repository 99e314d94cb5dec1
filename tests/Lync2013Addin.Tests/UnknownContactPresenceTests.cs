using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using CommonServiceLocator;
using Galdevia.UCA.PresenceNotificationService.Server;
using Microsoft.Lync.Model;
using Xunit;

namespace Lync2013Addin.Tests
{
    /// <summary>
    /// The presence notification service for a user whom Lync knows nothing of: the subscriber gets that user's presence too.
    /// </summary>
    public class UnknownContactPresenceTests : IDisposable
    {
        private readonly LyncClient client;
        private readonly TestHost host;

        public UnknownContactPresenceTests()
        {
            TestLocator locator = new TestLocator();
            ServiceLocator.SetLocatorProvider(() => locator);
            client = LyncClient.Start("sip:me@galdevia.test");
            host = new TestHost();
        }

        public void Dispose()
        {
            host.Dispose();
            LyncClient.Exit();
        }

        [Fact]
        public void Subscriber_OfAnUnknownUser_ReceivesItsPresence()
        {
            UcaPresenceNotificationService service = new UcaPresenceNotificationService(host);
            service.Initialize();
            Assert.True(service.Enable());
            try
            {
                using (TcpClient subscriber = new TcpClient("127.0.0.1", NotificationService.DefaultPort))
                {
                    subscriber.ReceiveTimeout = 5000;
                    StreamReader reader = new StreamReader(subscriber.GetStream(), Encoding.UTF8);
                    StreamWriter writer = new StreamWriter(subscriber.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };

                    writer.WriteLine("SUBSCRIBE sip:nobody@galdevia.test");
                    string[] lines = new[] { reader.ReadLine(), reader.ReadLine() }.OrderBy(l => l).ToArray();
                    Assert.Equal("OK", lines[0]);
                    Assert.StartsWith("PRESENCE sip:nobody@galdevia.test|", lines[1]);
                }
            }
            finally
            {
                service.Disable();
            }
        }
    }
}
