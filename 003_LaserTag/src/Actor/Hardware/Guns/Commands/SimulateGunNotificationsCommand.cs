/*
 * Replays a recorded session log as if the gun were sending it, feeding logged incoming lines to
 * BluetoothManager.FireMessageReceived with their original gaps in time. OnStart loads
 * Data/Session.txt next to the data folder. ParseMessages groups the log lines into messages, and
 * MoveToFirstStartMessage skips up to the first outgoing $START. StartPushMessages then schedules
 * each incoming message, and OnScheduledUpdate delivers it one line per update. The command
 * finishes successfully when the file is missing, the list runs out, or the next message is not
 * incoming.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using LaserTag.Actor.Hardware.Bluetooth;
using LaserTag.Actor.Hardware.Guns.States;
using LaserTag.Actor.Hardware.Guns.Messages.Serialization;
using SyroLio.Utils;
using UnityEngine;

namespace LaserTag.Actor.Hardware.Guns.Commands
{
    public sealed class SimulateGunNotificationsCommand : GunState
    {
        private const string IN = "[In]: ";
        private const string OUT = "[Out]: ";

        private const string START = "$START";

        public SimulateGunNotificationsCommand()
        {
            
        }

        private List<string> _messages;
        private DateTime _lastTime;
        
        protected override void OnStart(object[] args)
        {
            base.OnStart(args);
            _messages = new List<string>();
            _lastTime = DateTime.MinValue;

            var filepath = Path.Combine(Path.Combine(Path.Combine(Application.dataPath, ".."), "Data"), "Session.txt");
            if ((File.Exists(filepath) && ParseMessages(File.ReadAllText(filepath))))
            {
                MoveToFirstStartMessage();
                StartPushMessages();
            }
            else
            {
                FinishCommand(true);
            }
        }

        private void MoveToFirstStartMessage()
        {
            var message = string.Empty;
            // Drops messages up to and including the first outgoing $START, leaving _lastTime at
            // that message's time as the replay's zero point. If no such message exists the list
            // ends empty and replay finishes at once.
            while (_messages.Count > 0)
            {
                message = _messages[0];
                _lastTime = GetTime(message);
                _messages.RemoveAt(0);
                if (message.Contains(OUT) && message.Contains(START))
                {
                    break;
                }
            }
        }

        private bool ParseMessages(string data)
        {
            var lines = data.Split('\n');
            var currentMessage = string.Empty;

            foreach (var line in lines)
            {
                // Skips lines that mention Protocol and lines under two characters, such as a lone
                // "\r".
                if (line.Contains("Protocol") || line.Length < 2)
                {
                    continue;
                }

                // A marker line closes the message being built and starts a new one; other lines
                // are appended to the current message as continuation lines.
                if (line.Contains("[In]:") || line.Contains("[Out]:"))
                {
                    if (currentMessage.Length > 2)
                    {
                        _messages.Add(currentMessage.Remove(currentMessage.Length - 1, 1));
                    }
                    currentMessage = string.Empty;
                }

                currentMessage += line + "\n";
            }

            if (currentMessage.Length > 2)
            {
                _messages.Add(currentMessage.Remove(currentMessage.Length - 1, 1));
            }


            foreach (var message in _messages)
            {
                if (message.Contains(OUT))
                {
                    _lastTime = GetTime(message);
                    break;
                }
            }

            for (int i = _messages.Count - 1; i >= 0; i--)
            {
                // Outgoing entries are dropped unless they mark $START or $STOP, so only incoming
                // traffic and the session bounds remain.
                if (_messages[i].Contains(OUT) && !_messages[i].Contains(START) && !_messages[i].Contains("$STOP"))
                {
                    _messages.RemoveAt(i);
                }
            }
            // Always true, so only a missing file ends the command early.
            return true;
        }

        private DateTime GetTime(string message)
        {
            var splitter = message.Contains(IN) ? IN : OUT;
            // Takes the text between "LazerTag " and the marker, for example "12:00:01.500". If it
            // does not parse as HH:mm:ss.FFF, the result is DateTime.MinValue.
            var splittedTimeString = StringUtil.SplitStringByStartEnd(message, "LazerTag ", " " + splitter);
            var dateTime = DateTime.MinValue;
            DateTime.TryParseExact(splittedTimeString, "HH:mm:ss.FFF", CultureInfo.InvariantCulture,
                DateTimeStyles.None, out dateTime);
            return dateTime;
        }

        void StartPushMessages()
        {
            // Stops at the first message that is not incoming, such as a kept $STOP.
            if (_messages.Count == 0 || !_messages[0].Contains(IN))
            {
                FinishCommand(true);
                return;
            }

            var newTime = GetTime(_messages[0]);

            // The wait is the gap from the previous message divided by Time.timeScale:
            // 12:00:01.000 then 12:00:01.500 at timeScale 2 waits 0.25 seconds.
            var seconds = newTime.Subtract(_lastTime).TotalSeconds*(1.0f/Time.timeScale);
            _lastTime = newTime;
            ScheduleUpdate((float) seconds);
        }

        protected override void OnScheduledUpdate()
        {
            base.OnScheduledUpdate();
            var lines = new List<string>(_messages[0].Split('\n'));

            BluetoothManager.Instance.FireMessageReceived(ProcessMessage(lines[0]));
            lines.RemoveAt(0);

            // No Blocking calls from Unity interface
            if (lines.Count > 0)
            {
                // The remaining lines are rejoined with ProtocolMessages.TAIL and stay at the head
                // of the list for the next update.
                _messages[0] = string.Join(ProtocolMessages.TAIL, lines.ToArray());
                ScheduleUpdate(0.0f);
            }
            else // Next message from list
            {
                _messages.RemoveAt(0);
                StartPushMessages();
            }
        }

        private string ProcessMessage(string message)
        {
            if (message.Contains(IN))
            {
                // Keeps the text after the direction marker.
                message = message.Split(new[] {IN}, StringSplitOptions.None)[1];
            }
            
            if (message.Contains(OUT))
            {
                message = message.Split(new[] { OUT }, StringSplitOptions.None)[1];
            }

            message = message.Replace(" ", string.Empty);
            message = message.Replace("\r", string.Empty);  
            
            // A message that ends with the footer but has no tail gets ProtocolMessages.TAIL
            // appended.
            if (!message.Contains(ProtocolMessages.TAIL) && message.EndsWith(ProtocolMessages.FOOTER))
            {
                message = message + ProtocolMessages.TAIL;
            }

            return message;
        }
    }
}
