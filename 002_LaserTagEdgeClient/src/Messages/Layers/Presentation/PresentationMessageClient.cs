/*
 * The presentation layer over a TransportMessageClient child: it writes outgoing messages with the
 * configured serialization policy, and splits what the transport reads into whole JSON objects,
 * keeping an unfinished one for the next read, then reports each message read.
 */
using System;
using System.Net.Sockets;
using System.Text;
using LaserTag.Edge.Client.Domain.Messages;
using LaserTag.Edge.Client.Domain.Messages.Layers.Transport;
using LaserTag.Edge.Client.Messages.Layers.Presentation.Serialization;
using LaserTag.Edge.Client.Messages.Layers.Transport;
using SyroLio.Core;
using SyroLio.Extentions;

namespace LaserTag.Edge.Client.Messages.Layers.Presentation
{
    internal sealed class PresentationMessageClient : AMessageClient
    {
        public delegate void MessageReceivedEventDelegate(InMessageReport report);

        public delegate void ConnectionLostEventDelegate();

        private MessageReceivedEventDelegate _messageReceived = null;
        private ConnectionLostEventDelegate _connectionLost = null;
        private TransportMessageClient _transport = null;
        private IMessageSerializationPolicy _serializationPolicy = null;
        /// <summary>
        /// Holds text that has been read but not yet returned as a whole object, so an object split
        /// across reads is carried over; TakeWholeObject trims it from the front.
        /// </summary>
        private readonly StringBuilder _unfinished = new StringBuilder();


        public event MessageReceivedEventDelegate MessageReceived
        {
            add { _messageReceived += value; }
            remove { _messageReceived -= value; }
        }

        public event ConnectionLostEventDelegate ConnectionLost
        {
            add { _connectionLost += value; }
            remove { _connectionLost -= value; }
        }


        public PresentationMessageClient()
        {
        }


        public void Init(Socket socket, EdgeClientConfiguration configuration)
        {
            // The code names no difference between MeliorLibJson and Json, so one policy serves both.
            _serializationPolicy = new JsonMessageSerializationPolicy(configuration.ClientType);

            // The transport is a child component created only here, so Init must run before
            // SendoutMessage, which uses _transport and _serializationPolicy.
            _transport = gameObject.AddChildComponent<TransportMessageClient>();
            _transport.MessageReceived += OnTransportMessageReceived;
            _transport.ConnectionLost += OnTransportConnectionLost;
            // The handlers are attached before the transport's Init is called, so anything it
            // reports from within Init already reaches them.
            _transport.Init(socket);
        }

        protected override void OnReleaseResources()
        {
            // The base terminates this object's commands first; the handlers are then detached,
            // with a guard because Init may never have run.
            base.OnReleaseResources();

            if (null != _transport)
            {
                _transport.MessageReceived -= OnTransportMessageReceived;
                _transport.ConnectionLost -= OnTransportConnectionLost;
            }
        }


        public AsyncToken<StateCommand> SendoutMessage(OutMessage message)
        {
            // Serialization happens on the caller's side; the returned token is the transport's
            // send token.
            return _transport.SendoutMessage(_serializationPolicy.Serialize(message));
        }


        private void OnTransportMessageReceived(ReceivedTransportMessageInfo messageInfo)
        {
            // One read may hold part of an object, one object or several, e.g. reads
            // '{"Type":"A"}{"Ty' then 'pe":"B"}' report A after the first read and B after the
            // second.
            _unfinished.Append(messageInfo.Message);

            string data;
            // Loops until no complete object remains, so every whole object of this read is
            // reported, each stamped with this read's ReceivedTime.
            while (null != (data = TakeWholeObject()))
            {
                InMessage message = null;
                // An object that fails to parse is logged and skipped, and the loop goes on with
                // the remaining text.
                try
                {
                    message = _serializationPolicy.Deserialize(data);
                }
                catch (Exception exception)
                {
                    MonoLog.LogException(EdgeClientLogChannel.EdgeClient_Serialization, exception, "Unable to read message '{0}'", data);
                }

                // A null result, from an unknown Type or a parse failure, is not reported.
                if (null != message && null != _messageReceived)
                    _messageReceived(new InMessageReport(message, messageInfo.ReceivedTime));
            }
        }

        /// <summary>
        /// Removes the first whole JSON object from the text read so far and returns it, or null
        /// when none is complete yet. Text outside objects is dropped.
        /// </summary>
        private string TakeWholeObject()
        {
            // Scans from the buffer's start on each call; start is the first '{' found, and depth
            // counts the braces still open since it.
            int start = -1, depth = 0;
            bool inString = false, escaped = false;

            for (int i = 0; i < _unfinished.Length; i++)
            {
                char c = _unfinished[i];
                if (start < 0)
                {
                    if (c == '{') { start = i; depth = 1; }
                }
                else if (inString)
                {
                    // Inside a string, braces do not count, and a backslash escapes the next
                    // character, so an escaped quote does not end the string.
                    if (escaped) escaped = false;
                    else if (c == '\\') escaped = true;
                    else if (c == '"') inString = false;
                }
                else if (c == '"') inString = true;
                else if (c == '{') depth++;
                else if (c == '}' && 0 == --depth)
                {
                    // E.g. the buffer 'xx{"a":{}}yy' gives start 2, depth back to 0 at i 9,
                    // returns the 8 characters '{"a":{}}', and Remove(0, 10) leaves 'yy'.
                    var data = _unfinished.ToString(start, i - start + 1);
                    _unfinished.Remove(0, i + 1);
                    return data;
                }
            }

            // With no whole object: if no '{' was seen, everything is dropped (e.g. 'yy' leaves an
            // empty buffer); otherwise only the text before the unfinished object's '{' is
            // dropped.
            _unfinished.Remove(0, start < 0 ? _unfinished.Length : start);
            return null;
        }

        private void OnTransportConnectionLost()
        {
            if (_connectionLost != null)
                _connectionLost();
        }
    }
}
