/*
 * Holds an edge endpoint's IP and port together with a connection state that exists only at
 * runtime. XML serialization skips State and IsOnline, and IsOnline is true only while State
 * equals Connected.
 */
using SyroLio.Domain;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using LaserTag.Edge.Client.Domain;

namespace LaserTag.Actor.Domain
{
    public sealed class EdgeConnectionModel : DomainObject
    {
        public string EdgeIp;
        public int EdgePort;

        /// <summary>
        /// Because State is excluded from XML, an instance built by the parameterless constructor
        /// or by deserialization keeps the enum's zero value until code assigns State.
        /// </summary>
        [XmlIgnore]
        public EdgeClientState State;


        public EdgeConnectionModel()
        {
			
        }


		public EdgeConnectionModel(string edgeIp, int edgePort)
        {
            EdgeIp = edgeIp;
            EdgePort = edgePort;
            State = EdgeClientState.Disconnected;
        }


		public EdgeConnectionModel(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}


		[XmlIgnore] public bool IsOnline { get { return State == EdgeClientState.Connected; } }
    }
}
