/*
 * Holds network defaults for reaching the edge server as a JSON config named "Edge". AppConfig
 * loads it from the assets folder when that file exists. Each field is readonly and has a built-in
 * default.
 */
using SyroLio.Data;
using SyroLio.Data.Serialization;

namespace LaserTag.Actor.Configs
{
    public sealed class EdgeConfig : Config<EdgeConfig, JSonSerializationPolicy>
    {
        public const string FILE_NAME = "Edge";

        public readonly string DefaultServerIpAddress = "192.168.2.168";

        public readonly int ClientConnectionPort = 27012;


        // == Broadcast

        public readonly string BroadcastGroupAddress = "224.0.0.211";

        public readonly int ServerInBroadcastPort = 27011;

        public readonly int ServerOutBroadcastPort = 27010;




        public EdgeConfig()
            : base(FILE_NAME)
        {
        }
    }
}
