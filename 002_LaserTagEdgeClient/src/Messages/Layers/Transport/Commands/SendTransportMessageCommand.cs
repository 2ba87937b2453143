/*
 * Sends one string over the socket and finishes the command with success or failure. The text is
 * ASCII-encoded and sent with BeginSend; the callback completes the send, logs it and finishes
 * asynchronously, while a socket that is already down fails the command at once without sending.
 */
using System;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using LaserTag.Edge.Client.Core.Extentions;

namespace LaserTag.Edge.Client.Messages.Layers.Transport.Commands
{
    internal sealed class SendTransportMessageCommand : ATransportMessageClientCommand
    {
        private string _message;
        private string _ipAddress;


        public SendTransportMessageCommand()
            : base()
        {
        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            _message = (string)args[1];
            _ipAddress = Socket.GetSafeIpAddress();

            SendAsynch();
        }


        private void SendAsynch()
        {
            // Encoding.ASCII turns characters outside ASCII into '?', so only ASCII text arrives
            // unchanged.
            byte[] byteData = Encoding.ASCII.GetBytes(_message);
            if (Socket.IsAvailableAndConnected())
                Socket.BeginSend(
                    byteData, 0, byteData.Length, SocketFlags.None,
                    SendCallback, Socket);
            else
            {
                MonoLog.LogWarning(
                    EdgeClientLogChannel.EdgeClient_OUT,
                    string.Format("Unable to send message to '{0}': connection lost", _ipAddress));

                // Fails synchronously, before any send, unlike the callback paths which use
                // FinishCommandAsync.
                FinishCommand(false);
            }
        }

        private void SendCallback(IAsyncResult ar)
        {
            // Ignore MonoCommands that are not running (callbacks should be disableb)
            if (!IsRunning) return;

            try
            {
                // The socket was passed as the async state in SendAsynch.
                var socket = (Socket)ar.AsyncState;

                socket.EndSend(ar);
                // Logged only after EndSend succeeds, so the outgoing log lists sent messages
                // only.
                LogMessage(_message);

                FinishCommandAsync(true);
            }
            catch (Exception exception)
            {
                MonoLog.LogException(
                    EdgeClientLogChannel.EdgeClient_OUT,
                    exception,
                    "Unable to send message to '{0}': {1}",
                    _ipAddress,
                    _message);

                FinishCommandAsync(false);
            }
        }


        private void LogMessage(string message)
        {
            var logChannel = EdgeClientLogChannel.EdgeClient_OUT;
            if (string.IsNullOrEmpty(message) || IsHiddenOutgoingMessage(message))
                logChannel = EdgeClientLogChannel.EdgeClient_OUT_Hidden;

            MonoLog.Log(logChannel, string.Format("{0} : {1}", _ipAddress, message));
        }


        private static bool IsHiddenOutgoingMessage(string message)
        {
            // Unanchored, case-insensitive match of a PONG object with a word-character Id; such
            // messages go to the hidden outgoing channel.
            return Regex.IsMatch(message, "{\"Type\":\"PONG\",\"Id\":\"(\\w+)\"}", RegexOptions.IgnoreCase);
        }
    }
}
