/*
 * A session-bound command that revokes the licence of one device under a key. The request carries
 * the module, operation and session key, then the device id and key.
 */
using System.Collections.Specialized;
using LaserTag.GlobalServer.Core;

namespace LaserTag.GlobalServer.Commands
{
    [GlobalServerCommand("enemy_app", "revoke_license")]
    public sealed class RevokeLicenseCommand : GlobalServerSecurityCommand<RevokeLicenseCommand.Input, object>
    {
        protected override void InitRequestParameters(NameValueCollection request, Input input)
        {
            request.Add("deviceId", input.DeviceId);
            request.Add("key", input.Key);
        }

        protected override object DeserializeResult(object json)
        {
            // No typed result is built, so callers get the raw SUCCESS value just as it was
            // parsed.
            return json;
        }

        public sealed class Input
        {
            public readonly string DeviceId;
            public readonly string Key;

            public Input(string deviceId, string key)
            {
                DeviceId = deviceId;
                Key = key;
            }
        }
    }
}
