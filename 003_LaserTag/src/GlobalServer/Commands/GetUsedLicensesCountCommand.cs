/*
 * A session-bound command that asks for the number of used licences under a key and returns that
 * count as an int.
 */
using System;
using System.Collections.Specialized;
using LaserTag.GlobalServer.Core;

namespace LaserTag.GlobalServer.Commands
{
    [GlobalServerCommand("enemy_app", "get_used_licenses_count")]
    public sealed class GetUsedLicensesCountCommand : GlobalServerSecurityCommand<GetUsedLicensesCountCommand.Input, int>
    {
        protected override void InitRequestParameters(NameValueCollection request, Input input)
        {
            request.Add("key", input.Key);
        }

        protected override int DeserializeResult(object json)
        {
            // Convert.ToInt32 gives 0 for a null value and throws OverflowException for a number
            // outside the Int32 range.
            var result = Convert.ToInt32(json);
            return result;
        }

        public sealed class Input
        {
            public readonly string Key;

            public Input(string key)
            {
                Key = key;
            }
        }
    }
}
