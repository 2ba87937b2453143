/*
 * Drives the app's start and license checks end to end, each test in its own model folder.
 * AppKit.StartMenu boots the menu from that folder, and AppKit.StoreLicense saves a license with a
 * given expiry and, optionally, a device address. Each test then starts again and checks the
 * menu's state, its tab, the buttons shown and the license panel's error text. When no
 * RefusingLicenseServer is running, nothing answers, so online checks end in the
 * server-not-responding text. When one runs, its refusal reaches the panel in the words held by
 * the constants.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Edge.Services;
using LaserTag.Actor;
using LaserTag.Actor.UI.Menu.State;
using Xunit;

namespace Tests.App
{
    [Collection("PlayerLoop")]
    public sealed class StartAndLicenseTests
    {
        private const string kServerDoesntRespond = "Server doesn't respond. Please check your internet connection or try again later.";
        private const string kLicenseKeyWrong = "Invalid license key.";
        private const string kSomeOtherError = "Unable to activate license. Please try again or contact our Support Team.";

        /// <summary>
        /// A field initializer runs for each new test instance, so no two tests share a model file.
        /// </summary>
        private readonly string _folder = AppKit.NewModelFolder();

        [Fact]
        public void Start_CreatesSavesAndReloadsTheModel_AndRecreatesItOnAnotherDataVersion()
        {
            AppKit.StartMenu(_folder);
            var file = AppKit.ModelFile(_folder);
            Assert.True(File.Exists(file));
            // The first start creates the model file with exactly one preset and loads the sound
            // config.
            Assert.Single(AppModel.Instance.Presets);
            Assert.NotNull(AppConfig.Sound);
            AppModel.Instance.HeadsetPin = "1234";
            // Saving here is what lets the second start read the pin back.
            AppModel.Instance.Save();

            AppKit.StartMenu(_folder);
            Assert.Equal("1234", AppModel.Instance.HeadsetPin);

            // Rewriting ClienDataVersion to 1 in the saved JSON makes the next start meet another
            // data version. It then recreates the model, so the pin is empty again and the version
            // matches AppConfig.
            File.WriteAllText(file, Regex.Replace(File.ReadAllText(file), "\"ClienDataVersion\": \\d+", "\"ClienDataVersion\": 1"));
            AppKit.StartMenu(_folder);
            Assert.Equal(string.Empty, AppModel.Instance.HeadsetPin);
            Assert.Equal(AppConfig.ClienDataVersion, AppModel.Instance.ClienDataVersion);
        }

        [Fact]
        public void NoLicense_AsksForTheKey_AndSaysWhenTheServerDoesNotRespond()
        {
            // With no stored license and no server, the menu opens on the License tab, shows that
            // the server doesn't respond, and hides the settings and Edge toggle buttons.
            var menu = AppKit.StartMenu(_folder);
            Assert.Equal((int) MenuState.MenuTabType.License, menu.View.TabNavigator.SelecedIndex);
            Assert.Equal(kServerDoesntRespond, AppKit.Panel(menu).TxtError.text);
            Assert.False(menu.View.BtnSettings.gameObject.activeSelf);
            Assert.False(menu.View.BtnToogle.gameObject.activeSelf);

            using (new RefusingLicenseServer())
            {
                // A refusing server still answers, so the menu waits in MenuVerifyLicenseState
                // with no error shown at start.
                menu = AppKit.StartMenu(_folder);
                Assert.IsType<MenuVerifyLicenseState>(menu.StateMachine.State);
                Assert.Equal(string.Empty, AppKit.Panel(menu).TxtError.text);
            }
        }

        [Fact]
        public void ExpiredLicense_IsShownAndDropped()
        {
            AppKit.StartMenu(_folder);
            // A license that expired a day ago is shown with its date on the next start and then
            // removed from the model.
            AppKit.StoreLicense(DateTime.Now.AddDays(-1));
            var menu = AppKit.StartMenu(_folder);
            Assert.StartsWith("Your license expired on <", AppKit.Panel(menu).TxtError.text);
            Assert.Null(AppModel.Instance.LicenseData.License);
        }

        [Fact]
        public void LicenseOfAnotherDevice_IsRefused()
        {
            AppKit.StartMenu(_folder);
            // A license stored for another device's address reads as a wrong key and is removed.
            AppKit.StoreLicense(DateTime.Now.AddDays(30), "00:00:5e:00:53:01");
            var menu = AppKit.StartMenu(_folder);
            Assert.Equal(kLicenseKeyWrong, AppKit.Panel(menu).TxtError.text);
            Assert.Null(AppModel.Instance.LicenseData.License);
        }

        [Fact]
        public void ModelFileTouchedAfterSaving_IsRefused()
        {
            AppKit.StartMenu(_folder);
            AppKit.StoreLicense(DateTime.Now.AddDays(30));
            // Setting the file's write time one minute past the save is enough for the stored
            // license to be refused.
            File.SetLastWriteTime(AppKit.ModelFile(_folder), DateTime.Now.AddMinutes(1));
            var menu = AppKit.StartMenu(_folder);
            Assert.Equal(kLicenseKeyWrong, AppKit.Panel(menu).TxtError.text);
        }

        [Fact]
        public void StoredLicense_PassesOffline()
        {
            AppKit.StartMenu(_folder);
            AppKit.StoreLicense(DateTime.Now.AddDays(30));
            // With a valid stored license and no server, the start passes offline to
            // MenuPrepareState on the FindDevice tab, with both buttons shown.
            var menu = AppKit.StartMenu(_folder);
            Assert.IsType<MenuPrepareState>(menu.StateMachine.State);
            Assert.Equal((int) MenuState.MenuTabType.FindDevice, menu.View.TabNavigator.SelecedIndex);
            Assert.True(menu.View.BtnSettings.gameObject.activeSelf);
            Assert.True(menu.View.BtnToogle.gameObject.activeSelf);
            Assert.NotNull(AppModel.Instance.LicenseData.License);
        }

        [Fact]
        public void StoredLicense_IsCheckedAgainOnline_AndDroppedWhenRefused()
        {
            AppKit.StartMenu(_folder);
            AppKit.StoreLicense(DateTime.Now.AddDays(30));
            using (var server = new RefusingLicenseServer())
            {
                var menu = AppKit.StartMenu(_folder);
                // Pump until the menu is back in the verify state with some error text, since the
                // refusal arrives over several frames.
                AppKit.Pump(() => menu.StateMachine.State is MenuVerifyLicenseState && AppKit.Panel(menu).TxtError.text.Length > 0);
                // The third posted field is the login, which carries the key with its dashes.
                Assert.Equal("login=" + AppKit.Key, server.Posts[0][2]);
                Assert.Equal(kSomeOtherError, AppKit.Panel(menu).TxtError.text);
                Assert.Null(AppModel.Instance.LicenseData.License);
            }
        }

        /// <summary>
        /// A refusal the app knows is shown in its own wording; any other refusal falls back to
        /// kSomeOtherError.
        /// </summary>
        [Theory]
        [InlineData("Unable to add new copy.", "The number of available hosts has been exceeded.")]
        [InlineData("License is expired.", "License is expired.")]
        [InlineData("Access denied.", kSomeOtherError)]
        public void Activation_ShowsTheServersRefusalInTheUsersWords(string fail, string shown)
        {
            using (var server = new RefusingLicenseServer(fail))
            {
                var menu = AppKit.StartMenu(_folder);
                // The key is typed without dashes, yet the post at 215 must carry the dashed form.
                AppKit.Panel(menu).InptLicenseKey.text = AppKit.Key.Replace("-", "");
                AppKit.Panel(menu).BtnActivate.onClick.Invoke();
                AppKit.Pump(() => menu.StateMachine.State is MenuVerifyLicenseState && AppKit.Panel(menu).TxtError.text.Length > 0);
                Assert.Equal(shown, AppKit.Panel(menu).TxtError.text);
                Assert.Equal("login=" + AppKit.Key, server.Posts[0][2]);
            }
        }

        [Fact]
        public void LicenseKey_GetsItsDashesBackAndLosesThemForTheInput()
        {
            Assert.Equal(AppKit.Key, LicenseService.DecodeLicenseInfo(AppKit.Key.Replace("-", "")));
            // Decoding puts a dash after the first eight characters, so "ABCD1234EF" becomes
            // "ABCD1234-EF"; an empty string stays empty.
            Assert.Equal("ABCD1234-EF", LicenseService.DecodeLicenseInfo("ABCD1234EF"));
            Assert.Equal(string.Empty, LicenseService.DecodeLicenseInfo(string.Empty));
            // Encoding goes the other way and strips the dashes from the key.
            Assert.Equal(AppKit.Key.Replace("-", ""), LicenseService.EncodeLicenseInfo(new LicenseInfo { Key = AppKit.Key }));
        }
    }
}
