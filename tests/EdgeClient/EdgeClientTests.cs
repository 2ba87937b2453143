/*
 * Exercises the Edge client over a real loopback TCP connection. A LoopbackEdge plays the server:
 * it sends raw JSON text and collects what the client writes, while PlayerLoop ticks make the
 * client run. The tests cover the handshake, messages split or joined across reads, class choice
 * through EdgeClientTypeRegistry, matching a response to its request by Id, timeouts and send
 * failures, reconnecting, sockets held while retrying, and the stub client. Each test resets the
 * loop at start and end, and registers TestMessageType for Paintball so that HELLO, ECHO and
 * ECHOED can be read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using LaserTag.Edge.Client;
using LaserTag.Edge.Client.Domain;
using LaserTag.Edge.Client.Domain.Messages;
using UnityEngine;
using Xunit;

namespace Tests.EdgeClient
{
    /// <summary>
    /// xUnit runs no two tests of one collection in parallel, so tests that share the player loop
    /// never overlap.
    /// </summary>
    [Collection("PlayerLoop")]
    public sealed class EdgeClientTests : IDisposable
    {
        readonly LoopbackEdge _edge = new LoopbackEdge();

        public EdgeClientTests()
        {
            PlayerLoop.Reset();
            // Without this registration a Paintball client would find no classes for HELLO or
            // ECHOED.
            EdgeClientTypeRegistry.Register(EdgeClientType.Paintball, typeof(TestMessageType));
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            _edge.Dispose();
        }

        /// <summary>
        /// Clients are components, so each one needs its own GameObject.
        /// </summary>
        static T NewClient<T>() where T : AEdgeClient { return new GameObject("test").AddComponent<T>(); }

        LaserTag.Edge.Client.EdgeClient Connect(EdgeClientType type = EdgeClientType.Actor)
        {
            var client = NewClient<LaserTag.Edge.Client.EdgeClient>();
            client.Connect(_edge.EndPoint, new EdgeClientConfiguration(type, "1.2", 4));
            // Returns once the socket is accepted and the client is Initializing, before any
            // handshake message has been sent.
            _edge.Until(() => _edge.Connected && client.State == EdgeClientState.Initializing, "the connection");
            return client;
        }

        // == The handshake

        [Fact]
        public void AnswersRtypeWithItsConfigurationAndConnectsOnConnected()
        {
            var client = Connect();
            _edge.Send("{\"Type\":\"RTYPE\",\"Id\":\"5\"}");
            // The reply keeps the RTYPE's Id and adds the configured client type, client version
            // and protocol version. The client stays Initializing until CONNECTED arrives.
            _edge.WaitFor("{\"Type\":\"RTYPE\",\"Id\":\"5\",\"ClientType\":\"Actor\",\"ClientVersion\":\"1.2\",\"ProtocolVersion\":4}");
            Assert.Equal(EdgeClientState.Initializing, client.State);

            _edge.Send("{\"Type\":\"CONNECTED\",\"Id\":\"6\"}");
            // CONNECTED is echoed back with its own Id before the state turns Connected.
            _edge.WaitFor("{\"Type\":\"CONNECTED\",\"Id\":\"6\"}");
            _edge.Until(() => client.State == EdgeClientState.Connected, "Connected");

            // Connected, one PONG answers each PING: the handshake's handling has ended with its state.
            _edge.Send("{\"Type\":\"PING\",\"Id\":\"11\"}");
            // About 50 frames of 0.02 s, reading after each one, then a final read. The received
            // text must end with the CONNECTED echo followed by exactly one PONG, so no handshake
            // handler still answers.
            for (var i = 0; i < 50; i++) { _edge.Read(); PlayerLoop.Tick(0.02f); System.Threading.Thread.Sleep(2); }
            _edge.Read();
            Assert.EndsWith("{\"Type\":\"CONNECTED\",\"Id\":\"6\"}{\"Type\":\"PONG\",\"Id\":\"11\"}", _edge.Received.ToString());
        }

        [Fact]
        public void ReachesIncompatibleWithTheSupportedVersions()
        {
            var client = Connect();
            _edge.Send("{\"Type\":\"INCOMPATIBLE_VERSION\",\"Id\":\"7\",\"SupportedProtocolVersion\":5,\"SupportedClientVersion\":\"2.0\"}");
            _edge.WaitFor("{\"Type\":\"INCOMPATIBLE_VERSION\",\"Id\":\"7\"}");
            _edge.Until(() => client.State == EdgeClientState.Incompatible, "Incompatible");
            // The supported versions from the message are kept in IncompatibleVersionInfo.
            Assert.Equal(5, client.IncompatibleVersionInfo.SupportedProtocolVersion);
            Assert.Equal("2.0", client.IncompatibleVersionInfo.SupportedClientVersion);
        }

        // == Reading messages

        [Fact]
        public void AnswersPingsSplitAndJoinedAcrossReads()
        {
            Connect();
            // This send stops halfway through the second PING, so the client must hold the partial
            // text until the rest arrives. The space between the two messages must be accepted.
            _edge.Send("{\"Type\":\"PING\",\"Id\":\"1\"} {\"Type\":\"PI");
            _edge.WaitFor("{\"Type\":\"PONG\",\"Id\":\"1\"}");
            _edge.Send("NG\",\"Id\":\"2\"}{\"Type\":\"PING\",\"Id\":\"3\"}");
            _edge.WaitFor("{\"Type\":\"PONG\",\"Id\":\"3\"}");
            // Three PONGs in order: none lost at the split and none repeated.
            Assert.Equal("{\"Type\":\"PONG\",\"Id\":\"1\"}{\"Type\":\"PONG\",\"Id\":\"2\"}{\"Type\":\"PONG\",\"Id\":\"3\"}", _edge.Received.ToString());
        }

        [Fact]
        public void RegistryChoosesTheClassByClientTypeAndType()
        {
            // Only the Paintball type has TestMessageType registered, so HELLO is read as a
            // HelloNotification with Id and Text filled.
            var client = Connect(EdgeClientType.Paintball);
            var notifications = new List<NotificationReport>();
            client.NotificationReceived += notifications.Add;

            _edge.Send("{\"Type\":\"HELLO\",\"Id\":\"8\",\"Text\":\"hi\"}");
            _edge.Until(() => notifications.Count == 1, "the notification");
            var hello = Assert.IsType<HelloNotification>(notifications[0].Notification);
            Assert.Equal("8", hello.Id);
            Assert.Equal("hi", hello.Text);
        }

        [Fact]
        public void DropsAnUnknownTypeWithAWarning()
        {
            // The serialization channel is switched on so that the dropped message's warning is
            // actually logged.
            MonoLog.Channels.Add(EdgeClientLogChannel.EdgeClient_Serialization);
            Application.logMessageReceived += OnLog;
            try
            {
                var client = Connect();
                var received = 0;
                client.NotificationReceived += report => received++;

                // HELLO is registered for Paintball only.
                _edge.Send("{\"Type\":\"HELLO\",\"Id\":\"9\"}{\"Type\":\"PING\",\"Id\":\"10\"}");
                // The PING that follows in the same read is still answered after the unknown HELLO
                // is dropped.
                _edge.WaitFor("{\"Type\":\"PONG\",\"Id\":\"10\"}");
                Assert.Equal(0, received);
                Assert.Contains(_warnings, text => text.Contains("HELLO"));
            }
            finally
            {
                // Unsubscribing in finally keeps later tests' warnings out of this instance's
                // list.
                Application.logMessageReceived -= OnLog;
            }
        }

        readonly List<string> _warnings = new List<string>();

        void OnLog(string text, string stackTrace, LogType type)
        {
            if (type == LogType.Warning) _warnings.Add(text);
        }

        // == Requests

        [Fact]
        public void MatchesTheResponseToItsRequestById()
        {
            var client = Connect(EdgeClientType.Paintball);
            var responses = new List<ResponseReport>();
            var faults = new List<RequestFault>();
            var request = new EchoRequest();
            client.SendRequest(request, new RequestResponder(responses.Add, faults.Add));

            _edge.WaitFor("{\"Type\":\"ECHO\",\"Id\":\"" + request.Id + "\",\"Text\":\"hi\"}");
            // The first ECHOED has another Id and must be ignored; the second matches the request.
            _edge.Send("{\"Type\":\"ECHOED\",\"Id\":\"other\",\"Text\":\"no\"}{\"Type\":\"ECHOED\",\"Id\":\"" + request.Id + "\",\"Text\":\"yes\"}");
            _edge.Until(() => responses.Count > 0, "the response");
            // Ten more seconds of loop time, five ticks of 2 s, must bring neither a second
            // response nor a timeout fault.
            for (var i = 0; i < 5; i++) PlayerLoop.Tick(2);

            Assert.Equal("yes", Assert.IsType<EchoedResponse>(Assert.Single(responses).Response).Text);
            Assert.Empty(faults);
            // Each new request gets a different Id.
            Assert.NotEqual(request.Id, new EchoRequest().Id);
        }

        [Fact]
        public void ReportsATimeoutAndASendFailure()
        {
            var faults = new List<RequestFault>();
            // This client was never connected, so one frame is enough for its request to fail with
            // SendFailed.
            NewClient<LaserTag.Edge.Client.EdgeClient>().SendRequest(new EchoRequest(), new RequestResponder(report => { }, faults.Add));
            PlayerLoop.Tick(0.02f);
            Assert.Equal(new[] { RequestFault.SendFailed }, faults.ToArray());

            faults.Clear();
            var client = Connect(EdgeClientType.Paintball);
            var request = new EchoRequest();
            client.SendRequest(request, new RequestResponder(report => { }, faults.Add));
            _edge.WaitFor("\"Id\":\"" + request.Id + "\"");
            // Each round ticks one second of loop time, so the timeout is reached in loop time
            // rather than in real time.
            _edge.Until(() => { PlayerLoop.Tick(1); return faults.Count > 0; }, "the timeout");
            Assert.Equal(new[] { RequestFault.Timeout }, faults.ToArray());
        }

        // == Reconnecting

        [Fact]
        public void ConnectsAgainAfterTheConnectionIsLost()
        {
            var client = Connect();
            _edge.Send("{\"Type\":\"CONNECTED\",\"Id\":\"1\"}");
            _edge.Until(() => client.State == EdgeClientState.Connected, "Connected");

            var states = new List<EdgeClientState>();
            client.StateChanged += () => states.Add(client.State);
            _edge.Drop();
            _edge.Until(() => _edge.Connected && client.State == EdgeClientState.Initializing, "the new connection");
            // Losing the connection is reported exactly as Connecting and then Initializing once
            // the new socket is accepted.
            Assert.Equal(new[] { EdgeClientState.Connecting, EdgeClientState.Initializing }, states.ToArray());
            _edge.Send("{\"Type\":\"CONNECTED\",\"Id\":\"2\"}");
            _edge.Until(() => client.State == EdgeClientState.Connected, "Connected again");
        }

        [DllImport("libc")]
        static extern int readlink(string path, byte[] buffer, int size);

        static int OpenSockets()
        {
            var buffer = new byte[64];
            // Counts the process's file descriptors whose readlink target starts with "socket:",
            // which relies on Linux's /proc.
            return Directory.GetFiles("/proc/self/fd").Count(fd => readlink(fd, buffer, buffer.Length) > 0 && Encoding.ASCII.GetString(buffer).StartsWith("socket:"));
        }

        // Each attempt on an Edge that no one listens on closes its socket before the next, a second later.
        [Fact]
        public void RetriesAnUnreachableEdgeWithoutKeepingASocketAnAttempt()
        {
            // Starting and stopping a listener on port 0 gives a loopback port that nothing
            // listens on.
            var closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            var endPoint = (IPEndPoint)closed.LocalEndpoint;
            closed.Stop();
            var sockets = OpenSockets();
            var client = NewClient<LaserTag.Edge.Client.EdgeClient>();
            client.Connect(endPoint, new EdgeClientConfiguration(EdgeClientType.Actor, "1.2", 4));
            // Six rounds of 100 ms of real time and one second of loop time each, enough for
            // several attempts.
            for (var i = 0; i < 6; i++)
            {
                Thread.Sleep(100);
                PlayerLoop.Tick(1);
            }
            Assert.Equal(EdgeClientState.Connecting, client.State);
            // While it keeps retrying, the client may hold at most one socket more than before it
            // started.
            Assert.InRange(OpenSockets() - sockets, 0, 1);
        }

        // == The stub client

        sealed class EchoSource : StubSource
        {
            /// <summary>
            /// Answers any request with an EchoedResponse that keeps the request's Id and carries
            /// the text "stub".
            /// </summary>
            public InResponse GetResponse(OutRequest message) { return new EchoedResponse { Id = message.Id, Text = "stub" }; }
        }

        [Fact]
        public void StubClientAnswersFromItsSource()
        {
            var client = NewClient<StubEdgeClient>();
            client.InitStub(new EchoSource());
            // The stub needs no endpoint and turns Connected during Connect itself.
            client.Connect(null, new EdgeClientConfiguration(EdgeClientType.Actor, "1.2", 4));
            Assert.Equal(EdgeClientState.Connected, client.State);

            ResponseReport response = null;
            var request = new EchoRequest();
            // The response is delivered within SendRequest, so it can be checked at once without
            // ticking the loop.
            client.SendRequest(request, new RequestResponder(report => response = report));
            Assert.Equal(request.Id, response.Response.Id);
            Assert.Equal("stub", ((EchoedResponse)response.Response).Text);
        }
    }
}
