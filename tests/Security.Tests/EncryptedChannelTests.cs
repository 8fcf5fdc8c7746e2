/*
 * Checks that a remoting call succeeds only when both ends use the encrypted channel. Each test
 * gets a fresh encrypted server on a free port, serving one Echo object. Dispose unregisters both
 * channel names so the next test can register them again.
 */
using System;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using PELDEBEX.ServerCluster.Channel.Encrypted;
using Xunit;

namespace Security.Tests
{
    public class EncryptedChannelTests : IDisposable
    {
        public class Echo : MarshalByRefObject
        {
            public string Say(string text)
            {
                return "echo " + text;
            }
        }

        private readonly Echo served = new Echo();

        private readonly string url;

        public EncryptedChannelTests()
        {
            var port = TestSupport.FreePort();
            EncryptedServerChannel.RegisterEncryptedTcpChannel("test-server", port);
            RemotingServices.Marshal(served, "echo");
            url = "tcp://127.0.0.1:" + port + "/echo";
        }

        public void Dispose()
        {
            RemotingServices.Disconnect(served);
            TestSupport.UnregisterChannels("test-server", "test-client");
        }

        [Fact]
        public void CallThroughTheEncryptedClientChannelReturnsItsResult()
        {
            // Timeouts are in milliseconds: one minute to connect and ten minutes to complete a
            // call.
            EncryptedClientChannel.RegisterEncryptedTcpChannel("test-client", 60000, 600000);

            Assert.Equal("echo hello", ((Echo)Activator.GetObject(typeof(Echo), url)).Say("hello"));
        }

        [Fact]
        public void PlainClientChannelGetsNoAnswer()
        {
            ChannelServices.RegisterChannel(new TcpClientChannel("test-client", null), false);

            // The plain client sends unencrypted bytes, which the server sink cannot decrypt, so
            // the call fails.
            Assert.ThrowsAny<Exception>(() => ((Echo)Activator.GetObject(typeof(Echo), url)).Say("hello"));
        }
    }
}
