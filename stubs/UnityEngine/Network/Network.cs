// Stand-in for the engine's legacy networking (removed from the engine): no server can be made or joined.
using System;

namespace UnityEngine
{
	public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15, CreateSocketOrThreadFailure = -2 }

	public enum NetworkDisconnection { }

	public enum ConnectionTesterStatus { Error = -2 }

	[Serializable]
	public partial struct NetworkPlayer
	{
		public string ipAddress { get { return "127.0.0.1"; } }
		public int port { get { return 0; } }
		public string guid { get { return "0"; } }
	}

	public sealed partial class NetworkView : Behaviour { }

	public sealed partial class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
		/// <summary>
		/// Always returns CreateSocketOrThreadFailure and ignores its arguments, unlike the engine,
		/// which tries to open a server socket.
		/// </summary>
		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat) { return NetworkConnectionError.CreateSocketOrThreadFailure; }
		public static NetworkConnectionError Connect(string IP, int remotePort) { return NetworkConnectionError.ConnectionFailed; }
		public static ConnectionTesterStatus TestConnection() { return ConnectionTesterStatus.Error; }
		public static void Disconnect() { }
	}
}
