/*
 * Checks the global server's security commands from two sides: what they post and how they read a
 * reply. Live commands run against a RefusingLicenseServer, whose Posts keeps each request's
 * fields in order, while AppKit.Pump advances the loop until the command stops running. Replies
 * are fed straight into a new command through its protected AdaptResponse and DoProcessResponse,
 * by reflection, so no connection is needed. Each test boots the app in a new model folder first,
 * so Controller returns the singleton of that boot.
 */
using System.Reflection;
using System.Text;
using Edge.Services;
using LaserTag.Edge.Domain;
using LaserTag.GlobalServer;
using LaserTag.GlobalServer.Commands;
using LaserTag.GlobalServer.Core;
using SyroLio.Core;
using UnityEngine;
using Xunit;

namespace Tests.App
{
    [Collection("PlayerLoop")]
    public sealed class GlobalServerCommandTests
    {
        /// <summary>
        /// Selects the protected instance methods that Read invokes by reflection.
        /// </summary>
        private const BindingFlags Protected = BindingFlags.Instance | BindingFlags.NonPublic;

        public GlobalServerCommandTests()
        {
            // xUnit builds a new instance for each test, so every test gets its own freshly booted
            // app and model folder.
            AppKit.Boot(AppKit.NewModelFolder());
        }

        private static GlobalServerSecurityController Controller
        {
            get { return MonoSingleton<GlobalServerSecurityController>.Instance; }
        }

        [Fact]
        public void Authenticate_SendsModuleAndOperationFirst_AndEndsWithTheFailMessage()
        {
            using (var server = new RefusingLicenseServer("Wrong login."))
            {
                var command = Controller.Authenticate("user", "secret");
                // The reply arrives over later frames, so the command is pumped until IsRunning
                // turns false before Posts is checked.
                AppKit.Pump(() => !command.IsRunning);
                // Module and operation come before the login fields. The password field is
                // expected exactly as "2secret".
                Assert.Equal(new[] { "module=common", "operation=authenticate", "login=user", "password=2secret" }, server.Posts[0]);
                Assert.Equal("Wrong login.", ((AWebCommand) command).Error.Message);
                // A refused authentication must leave no session key behind.
                Assert.Null(Controller.SessionKey);
            }
        }

        [Fact]
        public void SessionCommands_SendTheSessionKeyAfterModuleAndOperation_ThenTheirOwn()
        {
            // SessionKey is set by reflection instead of by logging in, so every session command
            // below should carry "S1".
            typeof(GlobalServerSecurityController).GetProperty("SessionKey").SetValue(Controller, "S1");
            var device = "deviceId=" + LicenseService.GetMacAddress();
            using (var server = new RefusingLicenseServer())
            {
                // Each command is started and pumped to its end before the next one starts, which
                // keeps Posts in the order get, revoke, count.
                foreach (var start in new System.Func<StateCommand>[] { () => Controller.GetLicense("K"), () => Controller.RevokeLicense("K"), () => Controller.GetUsedLicensesCount("K") })
                {
                    var command = start();
                    AppKit.Pump(() => !command.IsRunning);
                }
                Assert.Equal(new[] { "module=enemy_app", "operation=get_license", "sessionKey=S1", device, "key=K" }, server.Posts[0]);
                Assert.Equal(new[] { "module=enemy_app", "operation=revoke_license", "sessionKey=S1", device, "key=K" }, server.Posts[1]);
                // Unlike get and revoke, the used-licenses count sends no deviceId field.
                Assert.Equal(new[] { "module=enemy_app", "operation=get_used_licenses_count", "sessionKey=S1", "key=K" }, server.Posts[2]);
            }
        }

        // The reply body as the server sends it (UTF-16 JSON) through the command's own reading.
        private static T Read<T>(string json) where T : AWebCommand
        {
            var command = new GameObject().AddComponent<T>();
            // AdaptResponse turns the raw bytes into the object that DoProcessResponse takes, so
            // the two calls must run in this order.
            var response = typeof(T).GetMethod("AdaptResponse", Protected).Invoke(command, new object[] { Encoding.Unicode.GetBytes(json) });
            typeof(T).GetMethod("DoProcessResponse", Protected).Invoke(command, new[] { response });
            return command;
        }

        [Fact]
        public void Replies_ReadSuccessIntoTheResult_AndFailBeforeSuccessIntoTheError()
        {
            // type 2 is read as EnemyApp, issuer fills IssuedTo, and expireAt goes through
            // ApplicationService.DateByTimestamp.
            var license = Read<GetLicenseCommand>("{\"SUCCESS\":{\"hostCount\":3,\"expireAt\":86400000,\"type\":2,\"issuer\":\"Club\"}}").Result;
            Assert.Equal("Club", license.IssuedTo);
            Assert.Equal(3, license.HostCount);
            Assert.Equal(LicenseType.EnemyApp, license.Type);
            Assert.Equal(ApplicationService.DateByTimestamp(86400000), license.ExpireAt);
            Assert.Equal(5, Read<GetUsedLicensesCountCommand>("{\"SUCCESS\":5}").Result);
            Assert.Equal("session", Read<AuthenticateCommand>("{\"SUCCESS\":\"session\"}").Result);

            // When the reply carries both FAIL and SUCCESS, FAIL decides: Error holds its text and
            // Result stays null.
            var refused = Read<AuthenticateCommand>("{\"FAIL\":\"No.\",\"SUCCESS\":\"session\"}");
            Assert.Equal("No.", refused.Error.Message);
            Assert.Null(refused.Result);
        }
    }
}
