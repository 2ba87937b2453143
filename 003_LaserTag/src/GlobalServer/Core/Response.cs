/*
 * The base for a server reply; it holds its payload in a read-only field.
 */
namespace LaserTag.GlobalServer.Core
{
    public abstract class Response<T>
    {
        public readonly T Data;

        public Response(T data)
        {
            Data = data;
        }
    }
}
