/*
 * URIHandler turns launch arguments into CallRequestFromURI and MessageRequestFromURI events, and
 * LogRequestFromURIHandler events for warnings. The constructor records every event into lists
 * that each test then checks. Requests are acted on only for the verbs passed to Start, and not
 * after ShutDown. The last test writes tel: and callto: handler keys under the current user's
 * registry classes and removes them afterwards.
 */
using System.Collections.Generic;
using Galdevia.UCA.URIHandler;
using Microsoft.Win32;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// The launch URIs the add-in is handed (tel:, callto:, sip:, im:) turned into call and message requests,
    /// and its registration as the user's tel:/callto: handler.
    /// </summary>
    public class URIHandlerTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with a fresh handler and
        /// empty lists.
        /// </summary>
        private readonly URIHandler handler = new URIHandler();
        private readonly List<URIHandlerCallEventArgs> calls = new List<URIHandlerCallEventArgs>();
        private readonly List<URIHandlerMessageEventArgs> messages = new List<URIHandlerMessageEventArgs>();
        private readonly List<URIHandlerLogEventArgs> logs = new List<URIHandlerLogEventArgs>();

        public URIHandlerTests()
        {
            handler.CallRequestFromURI += (s, e) => calls.Add(e);
            handler.MessageRequestFromURI += (s, e) => messages.Add(e);
            handler.LogRequestFromURIHandler += (s, e) => logs.Add(e);
        }

        [Fact]
        public void LaunchArguments_BecomeCallAndMessageRequests()
        {
            // The MESSAGE verb is started here alongside CALL; the "/message" argument below
            // relies on it.
            handler.Start(new[] { URIHandlerVerbType.NONE, URIHandlerVerbType.CALL, URIHandlerVerbType.MESSAGE }, false);

            // Worked cases: the tel: uri, with its ",9876#" dial string, is passed through whole
            // as an audio call. The callto: uri loses its "//", has its %20 spaces decoded and
            // dropped to become tel:+15551234, and its query sets video mode and context crm42.
            // "/message" applies to the sip uri that follows it. The im: uri yields one
            // participant per angle-bracketed address. "notauri" raises no request.
            handler.ProcessURIArgs(new List<string> {
                "tel:+15551234,9876#",
                "callto://+1%20555%201234?video&context=crm42",
                "/message", "sip:bob@example.test",
                "im:<sip:a@example.test><sip:b@example.test>",
                "notauri" });

            Assert.Equal(2, calls.Count);
            Assert.Equal("tel:+15551234,9876#", calls[0].Uri);
            Assert.Equal(URIHandlerCallingModeType.CALLING_MODE_AUDIO_CALL, calls[0].CallingMode);
            Assert.Equal("tel:+15551234", calls[1].Uri);
            Assert.Equal(URIHandlerCallingModeType.CALLING_MODE_VIDEO_CALL, calls[1].CallingMode);
            Assert.Equal("crm42", calls[1].Context);
            Assert.Equal(2, messages.Count);
            Assert.Equal(new[] { "sip:bob@example.test" }, messages[0].Participants);
            Assert.Equal(new[] { "sip:a@example.test", "sip:b@example.test" }, messages[1].Participants);
            // The scheme is matched without regard to case.
            Assert.True(URIHandler.IsHandledURI("TEL:123"));
            Assert.False(URIHandler.IsHandledURI("http://example.test"));
        }

        [Fact]
        public void RequestsOfVerbsNotStarted_OrAfterShutDown_AreDroppedWithAWarning()
        {
            // Only NONE is started, so the "/call" request is dropped. The tel: request after
            // ShutDown is dropped too, and each drop logs one warning, giving two.
            handler.Start(new[] { URIHandlerVerbType.NONE }, false);
            handler.ProcessURIArgs(new List<string> { "/call", "tel:100" });
            handler.ShutDown();
            handler.ProcessURIArgs(new List<string> { "tel:200" });

            Assert.Empty(calls);
            Assert.Equal(2, logs.FindAll(l => l.LogType == URIHandlerLogMessageType.LOG_WARN).Count);
        }

        [Fact]
        public void Registration_MakesTheAddinTheTelAndCalltoHandler()
        {
            // The cleanup below deletes the tel and callto keys only when the tel key was absent
            // before the test.
            bool existed = Registry.CurrentUser.OpenSubKey(@"Software\Classes\tel") != null;
            try
            {
                // A unique install path means the check below cannot match a registration left by
                // an earlier run.
                string installPath = "/opt/galdevia-test-" + System.Guid.NewGuid().ToString("N");
                Assert.True(handler.SetCurrentGaldeviaFlareURIHandler(installPath, "LyncAddin"));

                Assert.True(handler.IsCurrentGaldeviaFlareURIHandler(installPath));
                Assert.False(handler.IsCurrentGaldeviaFlareURIHandler("/opt/other"));
                using (RegistryKey command = Registry.CurrentUser.OpenSubKey(@"Software\Classes\callto\shell\open\command"))
                {
                    // The command's default value ends with the quoted executable, named from the
                    // second argument to SetCurrentGaldeviaFlareURIHandler, followed by the quoted
                    // "%1" placeholder for the launched uri.
                    Assert.EndsWith("LyncAddin.exe\" \"%1\"", (string)command.GetValue(string.Empty));
                }
            }
            finally
            {
                if (!existed)
                {
                    // Passing false makes DeleteSubKeyTree return quietly when a key is missing,
                    // so a failed registration does not also fail the cleanup.
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\tel", false);
                    Registry.CurrentUser.DeleteSubKeyTree(@"Software\Classes\callto", false);
                }
            }
        }
    }
}
