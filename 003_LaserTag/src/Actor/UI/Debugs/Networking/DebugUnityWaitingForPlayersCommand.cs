/*
 * Repeatedly announces an IP string over UDP multicast. OnStart reads the string from args[0],
 * joins the multicast group and sets up the schedule with ScheduleUpdate(1, true). Each scheduled
 * update serializes the string with BinaryFormatter and sends the bytes to the group endpoint.
 * Release closes the socket.
 */
using Core = SyroLio.Core;
using System.Net.Sockets;
using System.Net;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace LaserTag.Actor.UI.Debugs.Networking
{
    public sealed class DebugUnityWaitingForPlayersCommand : Core.StateCommand
    {
        private UdpClient _updClient;
        private IPEndPoint _endPoint;
        private string _ip;
       

        public DebugUnityWaitingForPlayersCommand()
        {
            // The client and endpoint are created in the constructor, so they exist before OnStart
            // joins the group, and OnReleaseResources must close the client.
            _updClient = new UdpClient();
            _endPoint = new IPEndPoint(IPAddress.Parse(EditorToAndroidTransfer.SERVER_BROADCAST_GROUP), EditorToAndroidTransfer.SERVER_BROADCAST_PORT);
        }


        protected override void OnStart(object[] args)
        {
            base.OnStart(args);

            // args[0] must be a string, or this cast throws.
            _ip = (string)args[0];

            _updClient.JoinMulticastGroup(_endPoint.Address);
            ScheduleUpdate(1, true);
        }


        protected override void OnScheduledUpdate()
        {
            byte[] data;

            using (var memoryStream = new MemoryStream())
            {
                var binaryFormatter = new BinaryFormatter();

                binaryFormatter.Serialize(memoryStream, _ip);
                memoryStream.Flush();
                // ToArray copies the whole stream whatever its Position, so rewinding does not
                // change the bytes that are sent.
                memoryStream.Position = 0;

                data = memoryStream.ToArray();
            }

            _updClient.Send(data, data.Length, _endPoint);
        }


        protected override void OnReleaseResources()
        {
            base.OnReleaseResources();

            _updClient.Close();
        }
    }
}
