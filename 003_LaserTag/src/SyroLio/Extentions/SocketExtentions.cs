using System.Net;
using System.Net.Sockets;

namespace SyroLio.Extentions
{
  public static class SocketExtentions
  {
    public static string GetSafeIpAddress(this Socket client)
    {
      IPEndPoint endPoint = null;
      try
      {
        endPoint = (IPEndPoint)client.RemoteEndPoint;
      }
      catch { }
      return endPoint != null ? endPoint.Address.ToString() : "Unknown";
    }

    /// <summary>
    /// Returns true if the Socket is connected and available to receive data.
    /// </summary>
    /// <param name="socket">
    /// The <see cref="Socket"/> instance.
    /// </param>
    /// <returns>
    /// True if the <see cref="Socket"/> instance is connected and available otherwise false. 
    /// </returns>
    public static bool IsAvailableAndConnected(this Socket socket)
    {
      return !((socket.Poll(1000, SelectMode.SelectRead) && (socket.Available == 0)) || !socket.Connected);
    }
  }
}
