/*
 * A POST command that decodes the reply body into a JSON object, logs it and wraps it for
 * processing.
 */
using System.Text;
using SyroLio.Core;
using SimpleJson;

namespace LaserTag.GlobalServer.Core
{
    public abstract class WebCommandJson<TRequestInput, TResult> : WebCommandPost<TRequestInput, JsonResponse, TResult>
    {
        protected override JsonResponse AdaptResponse(byte[] bytes)
        {
            // The body is decoded as UTF-16 little-endian text; the cast throws if the top-level
            // JSON value is not an object.
            var json = (JsonObject) SimpleJson.SimpleJson.DeserializeObject(Encoding.Unicode.GetString(bytes));
            MonoLog.Log(MonoLogChannel.GS_In, json);
            return new JsonResponse(json);
        }
    }
}
