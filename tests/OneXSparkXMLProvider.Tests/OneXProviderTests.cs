using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using CommonServiceLocator;
using Framework;
using Galdevia.UCA.SparkManager;
using Xunit;

namespace OneXSparkXMLProvider.Tests
{
    /// <summary>
    /// The one-X provider as AuraService creates it (OneXProviderFactory → Initialize → CreateProvider), over the engine stand-in.
    /// </summary>
    public class OneXProviderTests : IDisposable
    {
        private const string MyExtension = "4000";
        /// <summary>
        /// A new locator for each test instance, so every test scripts its own engine through the
        /// Engine property.
        /// </summary>
        private readonly TestLocator locator = new TestLocator();
        private readonly TestBootstrapper bootstrapper;
        private readonly CallEventRecorder calls = new CallEventRecorder();
        private readonly EC500Recorder ec500 = new EC500Recorder();
        private readonly IProvider provider;

        public OneXProviderTests()
        {
            // Set before the platform is built so that the provider created below resolves its
            // services from this test's locator.
            ServiceLocator.SetLocatorProvider(() => locator);
            Tel.MyNumber = new TelString(MyExtension);
            AccountManager.Instance.SetUserAccount(MyExtension, false);
            // Login_WithoutPassword_IsRefusedAsInvalidCredentials overwrites this password with an
            // empty one before enabling.
            AccountManager.Instance.SetUserPassword("secret", false);
            bootstrapper = new TestBootstrapper { CallEventHandler = calls, EC500Manager = ec500 };
            SparkPlatform platform = new SparkPlatform(bootstrapper, new OneXProcessManager(bootstrapper));
            // ActiveProvider is only assigned inside Initialize, so reading it before this call
            // would give null.
            platform.Initialize();
            provider = platform.ActiveProvider;
            // the dial plan the provider logs in with: the test extensions have four digits
            provider.GetDiallingRules().ExtensionLengths = "4";
            // Handlers are set before any Enable, so no event reported on login is lost.
            provider.SetCallEventHandler(calls);
            provider.SetEC500EventHandler(ec500);
        }

        public void Dispose()
        {
            provider.Disable();
        }

        private APIInterface Engine { get { return locator.Engine; } }

        /// <summary>
        /// The null session id makes WaitFor accept the first "connected" of any session; this
        /// holds because each test places at most one call.
        /// </summary>
        private string StartOutgoingCall(string number)
        {
            Assert.True(provider.Enable());
            provider.MakeCall(Tel.MyNumber, new TelString(number));
            CallEventArgs connected = calls.WaitFor(null, "connected");
            Assert.NotNull(connected);
            return connected.SessionID;
        }

        /// <summary>
        /// Expected numbers go through the same TelString conversion, so assertions follow whatever
        /// form the dial plan produces.
        /// </summary>
        private static string Dialled(string number)
        {
            return new TelString(number).DiallableNumber;
        }

        /// <summary>
        /// Events returns a copy taken under the recorder's lock; the filtered states keep arrival
        /// order, which the sequence assertions rely on.
        /// </summary>
        private List<string> StatesOf(string sessionId)
        {
            return calls.Events.Where(e => e.SessionID == sessionId).Select(e => e.State).ToList();
        }

        [Fact]
        public void OutgoingCall_GoesFromMakeCallThroughConnectedToEndCall()
        {
            string id = StartOutgoingCall("5551234");

            CallEventArgs connecting = calls.WaitFor(id, "connecting");
            Assert.True(connecting.IsOutgoing);
            Assert.Equal(Dialled("5551234"), connecting.Called.DiallableNumber);
            Assert.Equal(Dialled(MyExtension), connecting.Calling.DiallableNumber);

            provider.EndCall(id);
            Assert.NotNull(calls.WaitFor(id, "disconnected"));
            // The exact sequence also shows that no extra state, such as a second "connected", was
            // reported.
            Assert.Equal(new[] { "connecting", "connected", "disconnected" }, StatesOf(id));
        }

        [Fact]
        public void IncomingCall_AlertsWithTheCallerAndConnectsWhenAnswered()
        {
            Assert.True(provider.Enable());
            string id = Engine.ReceiveCall("4711", "Bob").ToString();

            CallEventArgs alerting = calls.WaitFor(id, "alerting");
            Assert.NotNull(alerting);
            Assert.Equal(Dialled("4711"), alerting.Calling.DiallableNumber);
            Assert.Equal("Bob", alerting.CallingName);

            provider.AnswerCall(id);
            CallEventArgs connected = calls.WaitFor(id, "connected");
            Assert.NotNull(connected);
            Assert.False(connected.IsOutgoing);
            // "answering" is reported between the alert and the connection once AnswerCall is
            // made.
            Assert.Equal(new[] { "alerting", "answering", "connected" }, StatesOf(id));
        }

        [Fact]
        public void HoldAndRetrieve_ReportHeldThenConnected()
        {
            string id = StartOutgoingCall("5551234");

            provider.HoldCall(id);
            Assert.NotNull(calls.WaitFor(id, "held"));
            provider.RetrieveCall(id);

            // RetrieveCall is not awaited, so this polls until the fourth state has arrived or
            // about five seconds pass.
            for (int i = 0; i < 100 && StatesOf(id).Count < 4; i++) Thread.Sleep(50);
            Assert.Equal(new[] { "connecting", "connected", "held", "connected" }, StatesOf(id));
        }

        [Fact]
        public void DialpadKeys_AreSentAsDtmfOnTheSession()
        {
            string id = StartOutgoingCall("5551234");
            List<SendDTMFResponse> responses = new List<SendDTMFResponse>();
            // Subscribed only after the call connects, so only the response to this DTMF send is
            // collected.
            Engine.MessageReceived += (s, e) => { if (e.Message is SendDTMFResponse) lock (responses) responses.Add((SendDTMFResponse)e.Message); };

            provider.SendDialpadRequest(id, "12#");

            for (int i = 0; i < 100 && responses.Count == 0; i++) Thread.Sleep(50);
            // Assert.Single returns the one collected response, whose status code must be 0.
            Assert.Equal(0, Assert.Single(responses).statusCode);
            Assert.Equal("12#", Engine.DigitsSent(int.Parse(id)));
        }

        [Fact]
        public void IncompleteRemoteAddress_IsHeldBackUntilTheNumberArrives()
        {
            Assert.True(provider.Enable());
            // "#" with an empty name is the incomplete remote address; for 400 ms no event may
            // appear for that session.
            int connectionId = Engine.ReceiveCall("#", string.Empty);
            string id = connectionId.ToString();

            Thread.Sleep(400);
            Assert.Empty(StatesOf(id));

            Engine.UpdateRemoteParty(connectionId, "4711", "Bob");
            CallEventArgs alerting = calls.WaitFor(id, "alerting");
            Assert.NotNull(alerting);
            Assert.Equal(Dialled("4711"), alerting.Calling.DiallableNumber);
            // Only one "alerting" is expected, so the held-back call produces no earlier event
            // once the number arrives.
            Assert.Equal(new[] { "alerting" }, StatesOf(id));
        }

        [Fact]
        public void AnswerWithoutEstablished_FailsTheCall()
        {
            Assert.True(provider.Enable());
            // Turned off before the call arrives; the wait for "failed" below is stretched to 12
            // seconds, beyond the recorder's 5-second default.
            Engine.AudioPathAvailable = false;
            string id = Engine.ReceiveCall("4711", "Bob").ToString();
            Assert.NotNull(calls.WaitFor(id, "alerting"));

            provider.AnswerCall(id);

            CallEventArgs failed = calls.WaitFor(id, "failed", 12000);
            Assert.NotNull(failed);
            Assert.NotNull(failed.Reason);
            Assert.DoesNotContain("connected", StatesOf(id));
        }

        [Fact]
        public void CallInformation_WithoutLocalState_MarksTheCallAsEC500()
        {
            string id = StartOutgoingCall("5551234");

            provider.GetCallSessionInformationList(id);
            // "999" is a session the provider never saw, unlike id; only that one must be reported
            // as EC500.
            provider.GetCallSessionInformationList("999");

            for (int i = 0; i < 100 && ec500.EC500Calls.Count == 0; i++) Thread.Sleep(50);
            Assert.Equal(new[] { "999" }, ec500.EC500Calls);
        }

        [Fact]
        public void SpeakerVolumeAndMute_ReachTheAudioManager()
        {
            // (the device lists themselves are built with WPF popups at hand, which Mono cannot load)
            AudioManager audio = new AudioManager(bootstrapper);
            provider.SetAudioEventHandler(audio);
            Assert.True(provider.Enable());

            // The mute request is sent last, so the loop waits on the mute flag and then checks
            // that the volume of 40 was already applied.
            provider.SetAudioDeviceVolume("playback", "Speakers", 40, null);
            provider.GetAudioDeviceVolume("playback", "Speakers", null);
            provider.MuteUnmuteSpeaker("playback", "Speakers", 0, null);

            for (int i = 0; i < 100 && !audio.SpeakerMuteOnPC; i++) Thread.Sleep(50);
            Assert.True(audio.SpeakerMuteOnPC);
            Assert.Equal(40, audio.SpeakerVolumeLevel);
        }

        [Fact]
        public void VoiceMessages_SetAndClearMessageWaiting()
        {
            MessageWaitingManager messageWaiting = new MessageWaitingManager(bootstrapper);
            int changes = 0;
            // Interlocked because the event is raised off the test thread; the waits below count
            // to 1 for setting and 2 for clearing.
            messageWaiting.MessageWaitingChanged += (s, e) => Interlocked.Increment(ref changes);
            provider.SetMessageWaitingEventHandler(messageWaiting);
            Assert.True(provider.Enable());

            Engine.SetVoiceMessages(2);
            for (int i = 0; i < 100 && changes < 1; i++) Thread.Sleep(50);
            Assert.True(messageWaiting.MessageWaiting);

            Engine.SetVoiceMessages(0);
            for (int i = 0; i < 100 && changes < 2; i++) Thread.Sleep(50);
            Assert.False(messageWaiting.MessageWaiting);
        }

        [Fact]
        public void Login_WithoutPassword_IsRefusedAsInvalidCredentials()
        {
            // An empty password makes Enable fail before the provider comes into service.
            AccountManager.Instance.SetUserPassword(string.Empty, false);

            Assert.False(provider.Enable());
            Assert.Equal(ProviderEnableError.InvalidLoginCredentials, provider.GetProviderEnableError());
            Assert.False(provider.ProviderInService);
        }

        [Fact]
        public void RunningOneXCommunicator_KeepsTheEngineFromStartingUntilItIsKilled()
        {
            string dir = Path.Combine(Path.GetTempPath(), "onex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string gui = Path.Combine(dir, "onexcui");
            // Copies /bin/sleep under the name onexcui, so a process of that name runs for 30
            // seconds; this needs cp and /bin/sleep on the machine.
            Process.Start(new ProcessStartInfo("cp", "/bin/sleep " + gui) { UseShellExecute = false }).WaitForExit();
            Process process = Process.Start(new ProcessStartInfo(gui, "30") { UseShellExecute = false });
            OneXProcessManager processManager = new OneXProcessManager(bootstrapper);
            try
            {
                // Polls up to 40 times, about two seconds, until the process manager sees the
                // copied process.
                for (int i = 0; i < 40 && !processManager.IsOneXGUIProcessExisting(); i++) Thread.Sleep(50);

                Assert.False(processManager.ShouldStartEngine());
                Assert.False(provider.Enable());
                Assert.Equal(ProviderEnableError.AnotherEngineAppIsRunning, provider.GetProviderEnableError());

                processManager.KillEngineStartedByOthers();
                // The kill must end the process within five seconds, after which the engine may
                // start again.
                Assert.True(process.WaitForExit(5000));
                Assert.True(processManager.ShouldStartEngine());
            }
            finally
            {
                // Runs even when an assertion fails, so no sleeping process or temporary directory
                // outlives the test.
                if (!process.HasExited) process.Kill();
                Directory.Delete(dir, true);
            }
        }
    }
}
