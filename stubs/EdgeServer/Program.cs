// Stand-in for the game's Edge server (the hub): the handshake, pings and printing of the Edge client's wire format, on 127.0.0.1 only.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace EdgeServer
{
    static class Program
    {
        static int _port = 27012, _protocolVersion = 4, _lastId;
        static string _clientVersion = "1.0";
        static double _pingSeconds = 5;

        // Options: --port N (the Edge config's ClientConnectionPort), --protocol N, --client-version V, --ping SECONDS.
        static void Main(string[] args)
        {
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": _port = int.Parse(args[i + 1]); break;
                    case "--protocol": _protocolVersion = int.Parse(args[i + 1]); break;
                    case "--client-version": _clientVersion = args[i + 1]; break;
                    case "--ping": _pingSeconds = double.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture); break;
                    default: Console.Error.WriteLine("Unknown option " + args[i]); return;
                }
            }

            var listener = new TcpListener(IPAddress.Loopback, _port);
            listener.Start();
            Print("Edge server stand-in on 127.0.0.1:{0}, protocol {1}, client version {2}", _port, _protocolVersion, _clientVersion);

            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            var peer = client.Client.RemoteEndPoint.ToString();
            var stream = client.GetStream();
            Timer pings = null;
            Print("{0} connected", peer);

            try
            {
                var rtypeId = Send(stream, peer, new JObject { { "Type", "RTYPE" } });
                pings = new Timer(state => Send(stream, peer, new JObject { { "Type", "PING" } }), null,
                    TimeSpan.FromSeconds(_pingSeconds), TimeSpan.FromSeconds(_pingSeconds));

                var buffer = new byte[8192];
                var text = new StringBuilder();
                int length;
                while (0 < (length = stream.Read(buffer, 0, buffer.Length)))
                {
                    text.Append(Encoding.ASCII.GetString(buffer, 0, length));
                    foreach (var data in TakeWholeObjects(text))
                    {
                        Print("{0} -> {1}", peer, data);
                        var message = JObject.Parse(data);
                        if ((string)message["Type"] != "RTYPE" || (string)message["Id"] != rtypeId) continue;

                        rtypeId = null;

                        if ((int)message["ProtocolVersion"] == _protocolVersion)
                            Send(stream, peer, new JObject { { "Type", "CONNECTED" } });
                        else
                            Send(stream, peer, new JObject
                            {
                                { "Type", "INCOMPATIBLE_VERSION" },
                                { "SupportedProtocolVersion", _protocolVersion },
                                { "SupportedClientVersion", _clientVersion }
                            });
                    }
                }
            }
            catch (Exception exception)
            {
                Print("{0} : {1}", peer, exception.Message);
            }
            finally
            {
                if (pings != null) pings.Dispose();
                client.Close();
                Print("{0} disconnected", peer);
            }
        }

        /// <summary>Writes the message with a new Id after its Type, and returns the Id.</summary>
        static string Send(NetworkStream stream, string peer, JObject message)
        {
            var id = Interlocked.Increment(ref _lastId).ToString();
            ((JProperty)message.First).AddAfterSelf(new JProperty("Id", id));
            var data = message.ToString(Newtonsoft.Json.Formatting.None);
            var bytes = Encoding.ASCII.GetBytes(data);
            try
            {
                lock (stream) stream.Write(bytes, 0, bytes.Length);
                Print("{0} <- {1}", peer, data);
            }
            catch (Exception exception)
            {
                Print("{0} : unable to send {1}: {2}", peer, data, exception.Message);
            }
            return id;
        }

        /// <summary>Removes the whole JSON objects from the text read so far; the rest waits for more.</summary>
        static IEnumerable<string> TakeWholeObjects(StringBuilder text)
        {
            var result = new List<string>();
            int start = -1, depth = 0;
            bool inString = false, escaped = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (start < 0) { if (c == '{') { start = i; depth = 1; } }
                else if (inString) { if (escaped) escaped = false; else if (c == '\\') escaped = true; else if (c == '"') inString = false; }
                else if (c == '"') inString = true;
                else if (c == '{') depth++;
                else if (c == '}' && 0 == --depth) { result.Add(text.ToString(start, i - start + 1)); start = -1; }
            }
            text.Remove(0, start < 0 ? text.Length : start);
            return result;
        }

        static void Print(string format, params object[] args)
        {
            Console.WriteLine(DateTime.Now.ToString("HH:mm:ss.fff") + " " + string.Format(format, args));
        }
    }
}
