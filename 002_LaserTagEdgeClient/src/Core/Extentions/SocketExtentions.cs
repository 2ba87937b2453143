/*
 * Provides two Socket helpers: one reads the remote address without throwing, and one tests
 * whether a connection is still alive.
 */
using System.Net;
using System.Net.Sockets;

namespace LaserTag.Edge.Client.Core.Extentions
{
    static class SocketExtentions
    {
        public static string GetSafeIpAddress(this Socket client)
        {
            IPEndPoint endPoint = null;
            try
            {
                // RemoteEndPoint can throw, for example on a disposed socket, and any exception
                // yields Unknown.
                endPoint = (IPEndPoint) client.RemoteEndPoint;
            } catch {}

            return endPoint == null ? "Unknown" : endPoint.Address.ToString();
        }

        public static bool IsAvailableAndConnected(this Socket socket)
        {
            // Poll waits up to 1000 microseconds. A socket that is readable with zero bytes
            // available means the peer closed, so that case or Connected being false returns
            // false.
            return !(socket.Poll(1000, SelectMode.SelectRead) && (socket.Available == 0) || !socket.Connected);
        }
    }
}
