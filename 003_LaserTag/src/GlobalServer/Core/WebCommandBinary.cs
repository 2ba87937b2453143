/*
 * A POST command whose raw reply bytes are wrapped, unchanged, in a BinaryResponse.
 */
namespace LaserTag.GlobalServer.Core
{
    public abstract class WebCommandBinary<TRequestInput, TResult> : WebCommandPost<TRequestInput, BinaryResponse, TResult>
    {
        protected override BinaryResponse AdaptResponse(byte[] bytes)
        {
            return new BinaryResponse(bytes);
        }
    }
}
