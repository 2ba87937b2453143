/*
 * A reply whose payload is the raw response bytes.
 */
namespace LaserTag.GlobalServer.Core
{
    public sealed class BinaryResponse : Response<byte[]>
    {
        public BinaryResponse(byte[] bytes) : base(bytes)
        {
        }
    }
}
