/*
 * A reply whose payload is a parsed SimpleJson object.
 */
using SimpleJson;

namespace LaserTag.GlobalServer.Core
{
    public sealed class JsonResponse : Response<JsonObject>
    {
        public JsonResponse(JsonObject json) : base(json)
        {
        }
    }
}
