/*
 * Callback through which ConnectingState hands over the socket it connected; the state does not
 * close that socket afterwards.
 */
using System;
using System.Net.Sockets;

namespace LaserTag.Edge.Client.States
{
    internal sealed class ConnectingListener
    {
        public readonly Action<Socket> ConnectionEstablished;


        public ConnectingListener(Action<Socket> connectionEstablished)
        {
            ConnectionEstablished = connectionEstablished;
        }
    }
}
