/*
 * Receives text from a connected socket and hands it to a TransportMessageListener. Socket
 * callbacks only decode each chunk, log it and enqueue it under a lock, then request a quick
 * scheduled update; OnScheduledUpdate drops entries older than ten seconds, drains the queue into
 * the listener and reports a lost connection after the messages. Each receive re-arms the next one
 * in its finally block until a loss is flagged, which stops the receive chain of this command for
 * good.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Linq;
using LaserTag.Edge.Client.Core.Extentions;
using LaserTag.Edge.Client.Domain.Messages.Layers.Transport;

namespace LaserTag.Edge.Client.Messages.Layers.Transport.Commands
{
    internal sealed class ListeningOnSocketCommand : ATransportMessageClientCommand
    {
        /// <summary>
        /// Each receive reads at most this many bytes; a completed receive of 1 to 8192 bytes
        /// becomes one queue entry, with no joining or splitting of messages here.
        /// </summary>
        private const int BUFFER_SIZE = 8192;
        private const int OUTDATED_TIME = 10; // sec

        private TransportMessageListener _messageListener;
        private string _ipAddress;
        private Queue<ReceivedTransportMessageInfo> _receivedMessages;
        /// <summary>
        /// Guards _receivedMessages, which the receive callback fills while OnScheduledUpdate
        /// empties it.
        /// </summary>
        private readonly object _messagesQueueLock = new object();
        /// <summary>
        /// Set from callbacks on any failure, cleared by OnScheduledUpdate once ConnectionLost has
        /// been raised.
        /// </summary>
        private bool _connectionLost = false;


        public ListeningOnSocketCommand()
            : base()
        {
        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _messageListener = (TransportMessageListener)args[1];
            _ipAddress = Socket.GetSafeIpAddress();

            _receivedMessages = new Queue<ReceivedTransportMessageInfo>();

            // A socket that is already down skips receiving and only flags the loss, which the
            // scheduled update then reports.
            if (ValidateConnection())
                ReceiveAsynch();
        }


        private bool ValidateConnection()
        {
            if (!Socket.IsAvailableAndConnected())
            {
                _connectionLost = true;
                RescheduleUpdate();

                return false;
            }

            return true;
        }


        private void RescheduleUpdate()
        {
            // One-shot update shortly after, so delivery and loss reporting happen in
            // OnScheduledUpdate rather than on the socket callback.
            ScheduleUpdate(0.001F, false);
        }


        private void ReceiveAsynch()
        {
            try
            {
                var buffer = new byte[BUFFER_SIZE];
                Socket.BeginReceive(
                    buffer, 0, buffer.Length, SocketFlags.None,
                    ReceiveCallback, buffer);
            }
            catch (Exception exception)
            {
                MonoLog.LogException(
                    EdgeClientLogChannel.EdgeClient_IN,
                    exception,
                    "Unable to receive message from '{0}'.",
                    _ipAddress);

                _connectionLost = true;
                RescheduleUpdate();
            }
        }


        private void ReceiveCallback(IAsyncResult result)
        {
            // Ignore MonoCommands that are not running (callbacks should be disableb)
            if (!IsRunning) return;

            // Taken before any other work so the ten second age counts from the callback, not from
            // the later scheduled drain.
            DateTime asynchReceivedTime = DateTime.Now;

            try
            {
                // The socket may be closed meanwhile; that throws here and counts as a lost connection.
                if (!ValidateConnection()) return;

                int bytesLength = Socket.EndReceive(result);
                string data = string.Empty;

                if (0 < bytesLength)
                {
                    var buffer = (byte[])result.AsyncState;
                    data = Encoding.ASCII.GetString(buffer, 0, bytesLength);

                    LogMessage(data);

                    lock (_messagesQueueLock)
                        _receivedMessages.Enqueue(new ReceivedTransportMessageInfo(data, asynchReceivedTime));

                    CleanOutdatedMessages();
                    RescheduleUpdate();
                }
                else
                {
                    // EndReceive returning 0 means the peer closed the connection, so this counts
                    // as a loss.
                    _connectionLost = true;
                    RescheduleUpdate();

                    MonoLog.LogWarning(
                        EdgeClientLogChannel.EdgeClient_IN,
                        string.Format("Empty received data: connection lost to '{0}'.", _ipAddress));
                }
            }
            catch (Exception exception)
            {
                MonoLog.LogException(
                    EdgeClientLogChannel.EdgeClient_IN,
                    exception,
                    "Unable to receive message from '{0}'",
                    _ipAddress);

                _connectionLost = true;
                RescheduleUpdate();
            }
            finally
            {
                // Re-arms the next receive only while no loss is flagged; an early return from the
                // failed validation above also passes through here and stops the chain.
                if (!_connectionLost)
                    ReceiveAsynch();
            }
        }


        private void LogMessage(string message)
        {
            var logChannel = EdgeClientLogChannel.EdgeClient_IN;

            if (string.IsNullOrEmpty(message) || IsHiddenIncomingMessage(message))
                logChannel = EdgeClientLogChannel.EdgeClient_IN_Hidden;
            
            MonoLog.Log(logChannel, string.Format("{0} : {1}", _ipAddress, message));
        }


        private static bool IsHiddenIncomingMessage(string message)
        {
            // Case-insensitive and unanchored: a chunk that holds a PING object with a
            // word-character Id anywhere in it is logged on the hidden channel as a whole.
            return Regex.IsMatch(message, "{\"Type\":\"PING\",\"Id\":\"(\\w+)\"}", RegexOptions.IgnoreCase);
        }
        
        private void CleanOutdatedMessages()
        {
            lock (_messagesQueueLock)
                if (0 < _receivedMessages.Count)
                {
                    DateTime nowTime = DateTime.Now;
                    var outdatedMessages = new List<ReceivedTransportMessageInfo>();

                    foreach (var eachReceivedMessageInfo in _receivedMessages)
                    {
                        // Example: an entry received at t=0s expires at t=10s; a check at t=10s or
                        // later finds CompareTo at or below 0 and drops it with a warning.
                        DateTime expiredTime = eachReceivedMessageInfo.ReceivedTime.AddSeconds(OUTDATED_TIME);

                        if (0 >= expiredTime.CompareTo(nowTime))
                        {
                            outdatedMessages.Add(eachReceivedMessageInfo);
                            MonoLog.LogWarning(
                                EdgeClientLogChannel.EdgeClient_IN,
                                string.Format("Outdated {0} : {1}", eachReceivedMessageInfo.ReceivedTime, eachReceivedMessageInfo.Message));
                            continue;
                        }
                    }

                    // Rebuilding the queue keeps the remaining entries in their arrival order.
                    if (0 < outdatedMessages.Count)
                        _receivedMessages = new Queue<ReceivedTransportMessageInfo>(
                            from eachItem in _receivedMessages
                            where !outdatedMessages.Contains(eachItem)
                            select eachItem);
                }
        }


        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();

            CleanOutdatedMessages();
            // Messages are delivered in arrival order, all of them before any ConnectionLost call.
            lock (_messagesQueueLock)
                while (0 < _receivedMessages.Count)
                    _messageListener.MessageReceived(_receivedMessages.Dequeue());

            if (_connectionLost)
            {
                // Cleared before the call so one flagged loss is reported once.
                _connectionLost = false;
                _messageListener.ConnectionLost();
            }
        }
    }
}
