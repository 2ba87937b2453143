using System;
using System.Linq;
using System.IO;
using System.Threading;
using LaserTag.Actor;
using LaserTag.Actor.Services;
using LaserTag.Actor.UI.GameSettings;
using LaserTag.Actor.UI.GameSettings.State;
using LaserTag.Actor.UI.Menu;
using LaserTag.Actor.UI.Menu.State;
using LaserTag.Actor.UI.Presets;
using LaserTag.Actor.UI.Presets.Items;
using SyroLio.UI;
using Tests.App;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.Menu
{
    [Collection("PlayerLoop")]
    public sealed class MenuTests
    {
        private const string kServerDoesntRespond = "Unable to revoke the license. Server doesn't respond. Please check your internet connection or try again later.";
        private readonly string _folder = AppKit.NewModelFolder();

        [Fact]
        public void Pairing_ScansConnectsAndIsReadyWithThePresetsName()
        {
            var menu = MenuKit.Licensed(_folder);
            var preset = GameService.CreateDefaultSettings(true);
            preset.Name = "Alpha";
            AppModel.Instance.Presets.Insert(0, preset);
            var states = MenuKit.States(menu);
            MenuKit.Pair(menu, "1234");
            Assert.Equal(new[] { typeof(MenuScanState), typeof(MenuConnectToDeviceState), typeof(MenuReadyState) }, states);
            Assert.Equal("Alpha", menu.View.TxtPresetName.text);
            Assert.Equal("1234", AppModel.Instance.HeadsetPin);
        }

        [Fact]
        public void Pairing_PinNotInRangeIsNotFound_AndAPinSeenBeforeConnectsWithoutScanning()
        {
            var menu = MenuKit.Licensed(_folder);
            MenuKit.Pair(menu, "9999");
            Assert.IsType<MenuPrepareState>(menu.StateMachine.State);
            Assert.Equal("Headset not found", menu.View.TxtHeadsetPinConnectionState.text);
            Assert.Equal("00:11:22:33:44:55", AppModel.Instance.HeadsetPinToMacMap["1234"]);

            var states = MenuKit.States(menu);
            MenuKit.Pair(menu, "1234");
            Assert.Equal(new[] { typeof(MenuConnectToDeviceState), typeof(MenuReadyState) }, states);
        }

        [Fact]
        public void EnemySettings_FourTabsBackAndNext_ClampedValues_Save()
        {
            var view = MenuKit.EnemySettings(_folder);
            Func<GameSettingsState.SettingsTabType> tab = () => (GameSettingsState.SettingsTabType) view.TabNavigator.SelecedIndex;
            MenuKit.Type(view, "InptHealths", "999");
            MenuKit.Next(view, 1);
            Assert.Equal(GameSettingsState.SettingsTabType.Melee, tab());
            MenuKit.Press(view.BtnBack);
            Assert.Equal(GameSettingsState.SettingsTabType.Common, tab());
            MenuKit.Next(view, 2);
            Assert.Equal(GameSettingsState.SettingsTabType.Explosion, tab());
            MenuKit.Next(view, 1);
            Assert.Equal(GameSettingsState.SettingsTabType.GameSettings, tab());
            Assert.Equal("Save", view.BtnNext.Label.text);
            MenuKit.Next(view, 1);
            var menu = MenuKit.Scene<MenuSceneController>();
            AppKit.Pump(() => menu.StateMachine.State is MenuReadyState);
            Assert.Contains("\"Health\": 400", File.ReadAllText(AppKit.ModelFile(_folder)));
        }

        [Fact]
        public void EnemySettings_LeavingWithoutSaving_RestoresTheSettings()
        {
            var view = MenuKit.EnemySettings(_folder);
            MenuKit.Type(view, "InptHealths", "50");
            MenuKit.Next(view, 1);
            MenuKit.Type(view, "InptDamage", "7");
            MenuKit.Press(view.BtnBack);
            MenuKit.Press(view.BtnBack);
            MenuKit.Scene<MenuSceneController>();
            Assert.Single(AppModel.Instance.Presets);
            Assert.Equal(200, AppModel.Instance.DefaultPreset.Health);
            Assert.Equal(20, AppModel.Instance.DefaultPreset.MeleeDamage);
        }

        // Each input keeps its value within its range, at both ends.
        [Fact]
        public void EnemySettings_ClampEveryValueToItsRange()
        {
            var view = MenuKit.EnemySettings(_folder);
            var model = AppModel.Instance.DefaultPreset;
            MenuKit.Type(view, "InptHealths", "0"); Assert.Equal(1, model.Health);
            MenuKit.Type(view, "InptHealths", "401"); Assert.Equal(400, model.Health);
            MenuKit.Type(view, "InptRespawnTime", "-1"); Assert.Equal(0, model.RespawnTime);
            MenuKit.Type(view, "InptRespawnTime", "1000"); Assert.Equal(999, model.RespawnTime);
            MenuKit.Next(view, 1);
            MenuKit.Type(view, "InptDamage", "0"); Assert.Equal(1, model.MeleeDamage);
            MenuKit.Type(view, "InptDamage", "256"); Assert.Equal(255, model.MeleeDamage);
            MenuKit.Type(view, "InptRange", "-1"); Assert.Equal(0, model.MeleeRange);
            MenuKit.Type(view, "InptRange", "101"); Assert.Equal(100, model.MeleeRange);
            MenuKit.Type(view, "InptRateOfFire", "4"); Assert.Equal(5, model.MeleeRateOfFire);
            MenuKit.Type(view, "InptRateOfFire", "121"); Assert.Equal(120, model.MeleeRateOfFire);
            MenuKit.Next(view, 1);
            MenuKit.Type(view, "InptDamage", "0"); Assert.Equal(1, model.ExplosionDamage);
            MenuKit.Type(view, "InptDamage", "256"); Assert.Equal(255, model.ExplosionDamage);
            MenuKit.Type(view, "InptRange", "-1"); Assert.Equal(0, model.ExplosionRange);
            MenuKit.Type(view, "InptRange", "101"); Assert.Equal(100, model.ExplosionRange);
        }

        // An emptied input, or a number past int's range, keeps the value it had, and the input shows it again.
        [Fact]
        public void EnemySettings_EmptyOrHugeInputKeepsTheValue()
        {
            var view = MenuKit.EnemySettings(_folder);
            var inputs = new[] { new[] { "InptHealths", "InptScorePerKill", "InptXpPerKill", "InptRespawnTime" }, new[] { "InptDamage", "InptRange", "InptRateOfFire" }, new[] { "InptDamage", "InptRange" } };
            foreach (var tab in inputs)
            {
                foreach (var input in tab)
                {
                    var shown = MenuKit.Child<InputField>(view, input).text;
                    MenuKit.Type(view, input, "");
                    Assert.Equal(shown, MenuKit.Child<InputField>(view, input).text);
                    MenuKit.Type(view, input, "99999999999");
                    Assert.Equal(shown, MenuKit.Child<InputField>(view, input).text);
                }
                MenuKit.Next(view, 1);
            }
        }

        [Fact]
        public void Presets_NewSelectEditDelete()
        {
            MenuKit.Paired(_folder);
            foreach (var name in new[] { "Bravo", "Alpha" })
            {
                MenuKit.Press(MenuKit.Scene<MenuSceneController>().View.BtnPresets);
                MenuKit.Press(MenuKit.Scene<PresetsSceneController>().View.BtnCreateNew);
                var view = MenuKit.Scene<GameSettingsSceneController>().View;
                MenuKit.Type(view, "InptName", name);
                MenuKit.Next(view, 4);
            }
            var menu = MenuKit.Scene<MenuSceneController>();
            AppKit.Pump(() => menu.StateMachine.State is MenuReadyState);
            Assert.Equal("Alpha", menu.View.TxtPresetName.text);

            MenuKit.Press(menu.View.BtnPresets);
            var presets = MenuKit.Scene<PresetsSceneController>();
            Assert.Equal(new[] { "Alpha", "Bravo" }, Rows(presets).Select(r => r.Model.Name));
            MenuKit.Press(MenuKit.Child<Button>(Rows(presets)[1], "_btnSelect"));
            Assert.Equal("Bravo", AppModel.Instance.Presets[0].Name);

            MenuKit.Press(MenuKit.Child<Button>(Rows(presets)[0], "_btnChange"));
            var settings = MenuKit.Scene<GameSettingsSceneController>().View;
            MenuKit.Type(settings, "InptHealths", "77");
            MenuKit.Next(settings, 4);
            MenuKit.Scene<MenuSceneController>();
            Assert.Equal(new[] { "Alpha", "Bravo", "" }, AppModel.Instance.Presets.Select(p => p.Name));
            Assert.Equal(77, AppModel.Instance.Presets[0].Health);

            MenuKit.Press(MenuKit.Scene<MenuSceneController>().View.BtnPresets);
            MenuKit.Press(MenuKit.Child<Button>(Rows(MenuKit.Scene<PresetsSceneController>())[0], "_btnChange"));
            settings = MenuKit.Scene<GameSettingsSceneController>().View;
            MenuKit.Next(settings, 3);
            MenuKit.Press(MenuKit.Child<Button>(settings, "BtnDelete"));
            Assert.Equal("Are you sure to delete this preset?", MenuKit.Dialog("_btnCancel"));
            Assert.Equal(3, AppModel.Instance.Presets.Count);
            MenuKit.Press(MenuKit.Child<Button>(settings, "BtnDelete"));
            MenuKit.Dialog("_btnOk");
            MenuKit.Scene<MenuSceneController>();
            Assert.Equal(new[] { "Bravo", "" }, AppModel.Instance.Presets.Select(p => p.Name));
        }

        // The list's rows in the order shown.
        private static PresetViewItem[] Rows(PresetsSceneController presets)
        {
            return presets.View.LstPresets.RowList.Cast<PresetViewItem>().ToArray();
        }

        // A preset's name is required and unique among the others.
        [Fact]
        public void NewPreset_NeedsAName_ThatNoOtherHas()
        {
            var menu = MenuKit.Licensed(_folder);
            AppModel.Instance.Presets[0].Name = "Alpha";
            MenuKit.Pair(menu, "1234");
            MenuKit.Press(menu.View.BtnPresets);
            MenuKit.Press(MenuKit.Scene<PresetsSceneController>().View.BtnCreateNew);
            var settings = MenuKit.Scene<GameSettingsSceneController>();
            var name = MenuKit.Child<InputField>(settings.View, "InptName");
            MenuKit.Press(settings.View.BtnNext);
            Assert.IsType<ShowCommonGameSettingsState>(settings.StateMachine.State);
            Assert.Equal("Insert  name", name.placeholder.GetComponent<Text>().text);
            name.EndEdit("Alpha");
            MenuKit.Press(settings.View.BtnNext);
            Assert.Equal("Name already exists, please choose another name", MenuKit.Dialog("_btnOk"));
            Assert.IsType<ShowCommonGameSettingsState>(settings.StateMachine.State);
            name.EndEdit("alpha");
            MenuKit.Press(settings.View.BtnNext);
            Assert.IsType<ShowMeleeAttackGameSettingsCommand>(settings.StateMachine.State);
        }

        [Fact]
        public void HeadsetLostInTheMenu_WarnsAndReturnsToTheMenu()
        {
            var menu = MenuKit.Paired(_folder);
            DeviceConsole.LoseHeadset(30);
            Assert.Equal("Your headset is disconnected", MenuKit.Dialog("_btnOk"));
            AppKit.Pump(() => UIManager.CurrentSceneController != menu);
            menu = MenuKit.Scene<MenuSceneController>();
            AppKit.Pump(() => menu.StateMachine.State is MenuPrepareState);
        }

        [Fact]
        public void LicenseInfo_ShowsIssuedToAndExpiry_AndTheRefusals()
        {
            var menu = MenuKit.Licensed(_folder);
            using (var server = new RefusingLicenseServer())
            {
                MenuKit.Press(menu.View.BtnSettings);
                AppKit.Pump(() => UIManager.PopUps.Length > 0);
                var info = UIManager.PopUps[0];
                Func<string, string> text = name => MenuKit.Child<Text>(info, name).text;
                AppKit.Pump(() => text("TxtServerErrorMessage").Length > 0);
                Assert.Equal("Tester", text("TxtIssuedTo"));
                Assert.Equal(AppModel.Instance.LicenseData.License.ExpireAtText, text("TxtExpireAt"));
                Assert.Equal("1", text("TxtHostCount"));
                Assert.Equal(kServerDoesntRespond, text("TxtServerErrorMessage"));
                MenuKit.Press(MenuKit.Child<Button>(info, "BtnRevoke"));
                Assert.Equal(kServerDoesntRespond, MenuKit.Dialog("_btnOk"));
                Assert.Equal(2, server.Posts.Count);
                Assert.NotNull(AppModel.Instance.LicenseData.License);
            }
        }

        [Fact]
        public void StoredLicenseThatExpires_SendsTheAppBackToTheMenuWithinAMinute()
        {
            MenuKit.EnemySettings(_folder, 1 / 86400.0);
            Thread.Sleep(1000);
            for (var second = 0; second < 60 && !(UIManager.CurrentSceneController is MenuSceneController); second++) PlayerLoop.Tick(1f);
            var menu = MenuKit.Scene<MenuSceneController>();
            Assert.StartsWith("Your license expired on <", AppKit.Panel(menu).TxtError.text);
        }
    }
}
