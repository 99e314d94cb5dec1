/*
 * Tests the network state machine driven by Fire with provider event arguments, the Utilities
 * helpers that size a directory and delete its oldest files, and the AccountManager instance that
 * collects server and domain changes for the provider. The state test follows one ordered path:
 * disconnected, connecting, connected, outage, connecting again, disconnected, and finally
 * shutting down, a state that a later connect request must not leave.
 */
using System;
using System.IO;
using Xunit;

namespace Framework.Tests
{
    /// <summary>
    /// The connection state machine fed by the provider's events, the support directory pruning and the account changes handed to the provider.
    /// </summary>
    public class ConnectionAndSupportTests
    {
        public ConnectionAndSupportTests()
        {
            TestLog.Register();
        }

        [Fact]
        public void NetworkStates_FollowTheProviderEvents_AndReconnectWhenTheNetworkIsBack()
        {
            // The manager is built with null for its constructor argument; after Initialize it
            // starts in the disconnected state.
            LyncNetworkStateManager states = new LyncNetworkStateManager(null);
            states.Initialize();
            Assert.True(states.IsInDisconnectedState);

            states.Fire(new ConnectRequestEventArgs());
            Assert.True(states.IsInConnectingState);
            states.Fire(new ConnectSuccessEventArgs());
            Assert.True(states.IsInConnectedState);
            // A network change while connected leaves the state as it is.
            states.Fire(new NetworkChangedEventArgs());
            Assert.True(states.IsInConnectedState);

            // NetworkDown gives NetworkOutage, which still counts as disconnected, and NetworkUp
            // then moves the state to connecting.
            states.Fire(new NetworkDownEventArgs());
            Assert.Equal(LyncNetworkStateManager.NetworkState.NetworkOutage, states.State);
            Assert.True(states.IsInDisconnectedState);
            states.Fire(new NetworkUpEventArgs());
            Assert.True(states.IsInConnectingState);
            // A failed connect, even with ProviderEnableError.None, returns the state to
            // Disconnected.
            states.Fire(new ConnectFailEventArgs(ProviderEnableError.None));
            Assert.Equal(LyncNetworkStateManager.NetworkState.Disconnected, states.State);

            // Once shutting down, a connect request is ignored and the state stays ShuttingDown.
            states.Fire(new ShuttingDownEventArgs(LyncShutDownMode.EXIT));
            states.Fire(new ConnectRequestEventArgs());
            Assert.Equal(LyncNetworkStateManager.NetworkState.ShuttingDown, states.State);
        }

        [Fact]
        public void SupportDirectoryPruning_DeletesTheOldestZipFirst()
        {
            string dir = Path.Combine(Path.GetTempPath(), "support-" + Guid.NewGuid().ToString("N"));
            Utilities.CreateDirectoryIfNeeded(dir);
            try
            {
                // The files are 100, 200 and 300 bytes, last written 10, 9 and 8 hours ago, so
                // old.zip is the oldest .zip and keep.log the newest file.
                string[] names = { "old.zip", "new.zip", "keep.log" };
                for (int i = 0; i < names.Length; i++)
                {
                    string file = Path.Combine(dir, names[i]);
                    File.WriteAllBytes(file, new byte[100 * (i + 1)]);
                    File.SetLastWriteTimeUtc(file, DateTime.UtcNow.AddHours(i - 10));
                }
                // An empty extension counts every file, 100+200+300 = 600, while ".zip" counts
                // only 100+200 = 300.
                Assert.Equal(600, Utilities.GetDirectorySize(dir, string.Empty));
                Assert.Equal(300, Utilities.GetDirectorySize(dir, ".zip"));

                // Each call deletes the oldest remaining .zip and returns the bytes it freed: 100
                // for old.zip first, then 200 for new.zip.
                Assert.Equal(100, Utilities.DeleteOldestFile(dir, ".zip", "test: "));
                Assert.False(File.Exists(Path.Combine(dir, "old.zip")));
                Assert.Equal(200, Utilities.DeleteOldestFile(dir, ".zip", "test: "));
                // nothing of the kind left to free: the rest of the directory, so that the pruning loop ends
                Assert.Equal(300, Utilities.DeleteOldestFile(dir, ".zip", "test: "));
                Assert.True(File.Exists(Path.Combine(dir, "keep.log")));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void AccountChanges_AreHandedToTheProviderOnce()
        {
            // Instance returns a shared object, so the test first sets a server list with false
            // and checks that UpdateServer reports nothing to hand over.
            AccountManager account = AccountManager.Instance;
            account.SetServerList("127.0.0.1", false);
            Assert.False(account.UpdateServer());

            account.SetServerList("127.0.0.2", true);
            account.SetDomain("example.test", true);
            // Values set with true are marked for the provider, so UpdateServer returns true and
            // GetServerUpdates returns both values keyed by their setting names.
            Assert.True(account.UpdateServer());
            StringStringDictionary updates = account.GetServerUpdates();

            Assert.Equal("127.0.0.2", updates[AccountManager.ServerListSettingName]);
            Assert.Equal("example.test", updates[AccountManager.DomainSettingName]);
            // Once the updates are taken, UpdateServer is false again, so each change is handed
            // over once, and the server list keeps its new value.
            Assert.False(account.UpdateServer());
            Assert.Equal("127.0.0.2", account.GetServerList());
        }
    }
}
