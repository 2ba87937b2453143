/*
 * A global server command that signs in with a login and password and returns the server's string
 * result. Its request carries only module, operation, login and password, and no session key.
 */
using System.Collections.Specialized;
using LaserTag.GlobalServer.Core;

namespace LaserTag.GlobalServer.Commands
{
    /// <summary>
    /// The base class reads this attribute to add the module and operation parameters to every
    /// request.
    /// </summary>
    [GlobalServerCommand("common", "authenticate")]
    public sealed class AuthenticateCommand : GlobalServerCommand<AuthenticateCommand.Input, string>
    {
        protected override void InitRequestParameters(NameValueCollection request, Input input)
        {
            request.Add("login", input.Login);
            request.Add("password", input.Password);
        }

        protected override string DeserializeResult(object json)
        {
            // The cast throws InvalidCastException if the SUCCESS value is not a string; a null
            // value passes through as null.
            var result = (string) json;
            return result;
        }

        public sealed class Input
        {
            public readonly string Login;
            public readonly string Password;

            public Input(string login, string password)
            {
                Login = login;
                Password = password;
            }
        }
    }
}
