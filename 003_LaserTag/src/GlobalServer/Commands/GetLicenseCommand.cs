/*
 * A session-bound command that fetches the licence for one device. The request sends the device id
 * and key after the module, operation and session key that the base classes add. The SUCCESS
 * payload is turned back into JSON text, mapped to a transfer object and then parsed into a
 * LicenseInfo.
 */
using System.Collections.Specialized;
using LaserTag.GlobalServer.Core;
using LaserTag.GlobalServer.Domain;
using SyroLio.Data.Serialization;

namespace LaserTag.GlobalServer.Commands
{
    [GlobalServerCommand("enemy_app", "get_license")]
    public sealed class GetLicenseCommand : GlobalServerSecurityCommand<GetLicenseCommand.Input, LicenseInfo>
    {
        protected override void InitRequestParameters(NameValueCollection request, Input input)
        {
            request.Add("deviceId", input.DeviceId);
            request.Add("key", input.Key);
        }

        protected override LicenseInfo DeserializeResult(object json)
        {
            // The payload arrives as an already parsed object, so it is written back to a string
            // before JSonSerializer maps it onto LicenseInfoTO.
            var licenseInfoTO = JSonSerializer.Deserialize<LicenseInfoTO>(json.ToString());
            var result = LicenseInfo.Parse(licenseInfoTO);
            return result;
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
