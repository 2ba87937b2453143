/*
 * Defines the Paintball message classes and the loopback server used by the Edge client tests. The
 * attributes tie HelloNotification and EchoedResponse to Paintball and to their TestMessageType
 * names; this is how the registry finds them once the tests register that enum. EchoRequest is the
 * outgoing message, with Type ECHO and Text "hi" by default. LoopbackEdge listens on a loopback
 * port the OS chooses and holds one accepted socket at a time. It only reads when a test calls
 * Read, Until or WaitFor, and Until also ticks the player loop so the client keeps running.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using LaserTag.Edge.Client.Attributes;
using LaserTag.Edge.Client.Domain;
using LaserTag.Edge.Client.Domain.Messages;
using UnityEngine;
using Xunit;

namespace Tests.EdgeClient
{
    public enum TestMessageType { HELLO, ECHO, ECHOED }

    [ClientType(EdgeClientType.Paintball)]
    [InMessageTypes(TestMessageType.HELLO)]
    public sealed class HelloNotification : InNotification
    {
        public TestMessageType Type;
        public string Text;
    }

    [ClientType(EdgeClientType.Paintball)]
    [InMessageTypes(TestMessageType.ECHOED)]
    public sealed class EchoedResponse : InResponse
    {
        public TestMessageType Type;
        public string Text;
    }

    public sealed class EchoRequest : OutRequest
    {
        public readonly TestMessageType Type = TestMessageType.ECHO;
        public string Text = "hi";
    }

    /// <summary>The server end of a loopback connection, read while the loop is pumped.</summary>
    sealed class LoopbackEdge : IDisposable
    {
        /// <summary>
        /// Port 0 lets the OS pick a free port, which EndPoint then reports.
        /// </summary>
        readonly TcpListener _listener = new TcpListener(IPAddress.Loopback, 0);
        Task<Socket> _accept;
        Socket _socket;

        public readonly StringBuilder Received = new StringBuilder();

        public LoopbackEdge()
        {
            _listener.Start();
            // The accept is started here so that a client can connect before the test asks about
            // it.
            _accept = _listener.AcceptSocketAsync();
        }

        public IPEndPoint EndPoint { get { return (IPEndPoint)_listener.LocalEndpoint; } }

        public bool Connected
        {
            get
            {
                // Takes the accepted socket the first time the accept is found complete; Result
                // does not wait, because IsCompleted already holds.
                if (_socket == null && _accept.IsCompleted) _socket = _accept.Result;
                return _socket != null;
            }
        }

        /// <summary>
        /// Needs an accepted socket: it writes through _socket, so call it only once Connected is
        /// true.
        /// </summary>
        public void Send(string text) { _socket.Send(Encoding.ASCII.GetBytes(text)); }

        public void Read()
        {
            var buffer = new byte[8192];
            // Keeps reading until no bytes are waiting, so one call drains everything sent so far.
            while (Connected && _socket.Available > 0)
                Received.Append(Encoding.ASCII.GetString(buffer, 0, _socket.Receive(buffer)));
        }

        // Closes the connection as a stopped server would, and waits for the next one.
        public void Drop()
        {
            _socket.Close();
            _socket = null;
            // Received is cleared so that checks on the next connection see only its own traffic.
            Received.Clear();
            // A new accept is started, so the client's reconnect can be taken.
            _accept = _listener.AcceptSocketAsync();
        }

        public void Dispose()
        {
            if (_socket != null) _socket.Close();
            _listener.Stop();
        }

        /// <summary>Runs frames of the loop until the condition holds (5 s of real time at most).</summary>
        public void Until(Func<bool> condition, string what)
        {
            var clock = Stopwatch.StartNew();
            while (true)
            {
                // Reading before the check lets conditions on Received see the newest bytes.
                Read();
                if (condition()) return;
                // After 5 s of real time the test fails, and the message includes everything
                // received so far.
                if (clock.Elapsed.TotalSeconds > 5) Assert.Fail("Timed out waiting for " + what + "; received: " + Received);
                // Each round advances the loop by 0.02 s and then sleeps 2 ms of real time so
                // socket I/O can progress.
                PlayerLoop.Tick(0.02f);
                Thread.Sleep(2);
            }
        }

        public void WaitFor(string text) { Until(() => Received.ToString().Contains(text), text); }
    }
}
