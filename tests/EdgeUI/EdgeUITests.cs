/*
 * Exercises the app's Edge-facing screens and services against a LoopbackEdge. The test's
 * constructor writes that server's port into the Edge config, and Dispose writes the saved port
 * back. The tests drive the debug panel through GUI clicks, drawn buttons and labels, the
 * TestEdgeConnection screen, the Edge pop-up in the menu and in the game, hostage mode's QR scan,
 * the replay of gun notifications from a session file, and the EdgeGateway's endpoint lifecycle.
 * Every log message lands in _log, so a test can check side effects such as opened URLs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LaserTag.Actor;
using LaserTag.Actor.Domain;
using LaserTag.Actor.Edge.Gateway;
using LaserTag.Actor.Edge.Gateway.Enpoints.WiFi;
using LaserTag.Actor.Edge.WiFi;
using LaserTag.Actor.Hardware.Bluetooth;
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Commands;
using LaserTag.Actor.UI.Components;
using LaserTag.Actor.UI.Debugs;
using LaserTag.Actor.UI.Scenes.TestEdgeConnection;
using LaserTag.Edge.Client.Domain;
using SyroLio.Core;
using SyroLio.UI;
using Tests.App;
using Tests.EdgeClient;
using Tests.Game;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests.EdgeUI
{
    [Collection("PlayerLoop")]
    public sealed class EdgeUITests : IDisposable
    {
        readonly LoopbackEdge _edge = new LoopbackEdge();
        /// <summary>
        /// Read before the constructor body changes it, so Dispose can restore the port.
        /// </summary>
        readonly int _port = AppConfig.Edge.ClientConnectionPort;
        readonly List<string> _log = new List<string>();

        public EdgeUITests()
        {
            EdgeUIKit.PointEdgeAt(_edge.EndPoint.Port);
            Application.logMessageReceived += OnLog;
        }

        public void Dispose()
        {
            Application.logMessageReceived -= OnLog;
            PlayerLoop.Reset();
            // The loop is reset before the server closes, and the port is put back last for the
            // next test.
            _edge.Dispose();
            EdgeUIKit.PointEdgeAt(_port);
        }

        void OnLog(string text, string stackTrace, LogType type) { _log.Add(text); }

        // A message of the type with these fields reached the Edge (ids are unique in the process).
        void Sees(string type, string fields)
        {
            // Waits for the fields first, then requires the type and a numeric Id right before
            // them, whatever Id was generated.
            _edge.WaitFor(fields);
            Assert.Matches("\\{\"Type\":\"" + type + "\",\"Id\":\"\\d+\"," + System.Text.RegularExpressions.Regex.Escape(fields), _edge.Received.ToString());
        }

        /// <summary>
        /// Three frames of 0.02 s by default, enough for clicks and pop-ups to take effect.
        /// </summary>
        static void Frames(int count = 3) { for (var i = 0; i < count; i++) PlayerLoop.Tick(0.02f); }

        // == The debug panel: on every scene of the app, here the game's

        [Fact]
        public void DebugPanel_CyclesHelpersPanelAndOff_AndRunsItsHelpersAndPages()
        {
            var kit = new GameKit();
            Frames();
            Assert.Contains("...", GUI.DrawnButtons);
            // The "..." button cycles the panel: first the helpers, then the panel, then off.
            Assert.True(GUI.Click("..."));
            Frames();
            Assert.Equal(DebugPanel.DebugPanelState.ShowHelpers, DebugPanel.Instance.State);

            GUI.Click("Send test command");
            Frames();
            // The test command reaches the gun as this exact line among the kit's sent lines.
            Assert.Contains("$IRTX,0,14,11,3,17,1,100,100,1,0,1,*", kit.Sent);
            GUI.Click("Send log");
            Frames();
            // "Send log" opens a mailto URL whose text includes the IRTX line sent just before.
            Assert.Contains(_log, line => line.StartsWith("Application.OpenURL: mailto:") && line.Contains("IRTX"));

            GUI.Click("...");
            Frames();
            // The panel page blocks the rest of the UI while it is shown.
            Assert.True(UIManager.IsBlocked);
            // The Out channel must be on for the HADSK write to be logged and shown on the
            // Protocol page.
            MonoLog.Channels.Add(MonoLogChannel.Out);
            MonoSingleton<GunManager>.Instance.Write(new LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests.HADSK());
            GUI.Click("Protocol");
            Frames();
            Assert.Contains(GUI.DrawnLabels, label => label.StartsWith("LazerTag ") && label.Contains("[Out]: $HADSK"));
            GUI.Click("Copy");
            Frames();
            // Copy writes a log*.txt file under persistentDataPath that contains the protocol
            // line.
            Assert.Contains(Directory.GetFiles(Application.persistentDataPath, "log*.txt"), file => File.ReadAllText(file).Contains("[Out]: $HADSK"));
            GUI.Click("Console");
            Frames();
            Assert.Contains(GUI.DrawnLabels, label => label.StartsWith("Log:"));

            GUI.Click("...");
            Frames();
            // A third click turns the panel off, unblocks the UI and removes its pages.
            Assert.False(UIManager.IsBlocked);
            Assert.DoesNotContain("Console", GUI.DrawnButtons);
            GUI.Click("...");
            Frames();
            GUI.Click("Destroy debug");
            Frames();
            Assert.Null(DebugPanel.Instance);
            // After destruction the "..." button is no longer drawn.
            Assert.DoesNotContain("...", GUI.DrawnButtons);
        }

        // == The TestEdgeConnection screen

        [Fact]
        public void TestEdgeConnection_ConnectsSendsBothNotificationsAndDisconnects()
        {
            AppKit.Boot(AppKit.NewModelFolder());
            UIManager.Load(typeof(TestEdgeConnectionSceneController));
            Frames();
            var screen = (TestEdgeConnectionSceneController)UIManager.CurrentSceneController;
            var adapter = MonoSingleton<WiFiClientAdapter>.Instance;

            // The screen's Connect uses the config's port, which now points at the loopback Edge.
            screen.OnConnectClick();
            EdgeUIKit.Accept(_edge);
            _edge.Until(() => adapter.State == EdgeClientState.Connected, "Connected");
            screen.OnSendDamageNotificationClick();
            // The fields and their order are the screen's fixed damage values as they reach the
            // Edge.
            Sees("DAMAGE", "\"DamagerTeamColor\":\"Red\",\"DamagerDeviceId\":1,\"Damage\":10,\"IsFatalDamage\":false}");
            screen.OnSendExterminatedByNotificationClick();
            Sees("EXTERMINATED_BY", "\"ExterminatorTeamColor\":\"Red\",\"ExterminatorDeviceId\":1,\"ExterminatorScore\":100,\"TypeOfVip\":\"Off\",\"VipTeamColor\":\"Blue\",\"Experience\":10}");

            screen.OnDisconnectClick();
            // Disconnecting ends in the Disconnected state, not in reconnecting.
            _edge.Until(() => adapter.State == EdgeClientState.Disconnected, "Disconnected");
        }

        // == The Edge pop-up from the scene views' toggle

        [Fact]
        public void EdgePopUp_ConnectsAndDisconnects_WarnsOnAMalformedAddress_ShowsAnIncompatibleVersion()
        {
            var folder = AppKit.NewModelFolder();
            AppKit.StartMenu(folder);
            // A valid stored license and a restart are needed for the menu to show the Edge
            // toggle.
            AppKit.StoreLicense(DateTime.Now.AddDays(30));
            var menu = AppKit.StartMenu(folder);
            var toggle = Assert.IsType<EdgeConnectionToogleButton>(menu.View.BtnToogle);
            var popUp = EdgeUIKit.OpenPopUp(toggle);
            var button = EdgeUIKit.Child<ExtendedButton>(popUp, "BtnConnect");

            EdgeUIKit.Connect(popUp, "127.0.0.1");
            EdgeUIKit.Accept(_edge);
            _edge.Until(() => AppModel.Instance.EdgeConnection.IsOnline, "online");
            Frames();
            Assert.Equal("ON", EdgeUIKit.Toggle(toggle));
            Assert.Equal("Disconnect", button.Label.text);

            button.Press();
            // Waits for both the state and the button's label, since the label changes over
            // frames.
            _edge.Until(() => AppModel.Instance.EdgeConnection.State == EdgeClientState.Disconnected && button.Label.text == "Connect", "offline");
            Assert.Equal("OFF", EdgeUIKit.Toggle(toggle));

            EdgeUIKit.Connect(popUp, "300.1.x");
            // A malformed address opens a prompt dialog instead of connecting.
            AppKit.Pump(() => UIManager.PopUps.Any(p => p.name == "PromptDialogPopUpController"));
            Assert.Equal("Wrong format of ip or port.", EdgeUIKit.Child<Text>(UIManager.PopUps.Last(), "_txtText").text);

            // The old socket is dropped so that the next attempt is accepted as a new connection.
            _edge.Drop();
            EdgeUIKit.Child<Button>(UIManager.PopUps.Last(), "_btnOk").Press();
            Frames();
            EdgeUIKit.Connect(popUp, "127.0.0.1");
            EdgeUIKit.Accept(_edge, "{\"Type\":\"INCOMPATIBLE_VERSION\",\"Id\":\"2\",\"SupportedProtocolVersion\":5,\"SupportedClientVersion\":\"2.0\"}");
            var version = EdgeUIKit.Child<Text>(popUp, "LblIncorectVersion");
            _edge.Until(() => version.gameObject.activeSelf, "the incompatible version text");
            // The text combines the app's own ClienVersion with the client version the Edge
            // supports.
            Assert.Equal("Your version is '" + AppConfig.ClienVersion + "' that is outdated. \nPlease update to version '2.0'.", version.text);
            // An incompatible Edge leaves the button at "Connect".
            Assert.Equal("Connect", button.Label.text);
        }

        [Fact]
        public void EdgePopUp_InTheGame_DamageAndExterminatedByReachTheEdge()
        {
            var kit = new GameKit();
            EdgeUIKit.Connect(EdgeUIKit.OpenPopUp((EdgeConnectionToogleButton)kit.Game.View.BtnToogle), "127.0.0.1");
            EdgeUIKit.Accept(_edge);
            _edge.Until(() => AppModel.Instance.EdgeConnection.IsOnline, "online");

            // One hit from device 5 is reported as fatal 200 damage and is followed by an
            // EXTERMINATED_BY from the same device.
            kit.Hit("$HIT,0,5,0,250,0,0*");
            Sees("DAMAGE", "\"DamagerTeamColor\":\"Red\",\"DamagerDeviceId\":5,\"Damage\":200,\"IsFatalDamage\":true}");
            Sees("EXTERMINATED_BY", "\"ExterminatorTeamColor\":\"Red\",\"ExterminatorDeviceId\":5,");
        }

        // == Hostage mode: the flag's QR code, made with ZXing.Net's writer

        [Fact]
        public void Hostage_WarnsWithoutTheEdge_AndAFlagScannedSendsAHostageRescue()
        {
            // VipType.All enables the scan button used for hostage flags.
            var kit = new GameKit(settings => settings.VipType = VipType.All);
            var scan = kit.Game.View.BtnScan;
            scan.Press();
            Frames();
            // Scanning without an Edge connection only warns.
            Assert.Equal("You need connection with edge", EdgeUIKit.Child<Text>(UIManager.PopUps.Last(), "_txtText").text);
            EdgeUIKit.Child<Button>(UIManager.PopUps.Last(), "_btnOk").Press();

            EdgeUIKit.Connect(EdgeUIKit.OpenPopUp((EdgeConnectionToogleButton)kit.Game.View.BtnToogle), "127.0.0.1");
            EdgeUIKit.Accept(_edge);
            _edge.Until(() => AppModel.Instance.EdgeConnection.IsOnline, "online");
            var file = Path.Combine(AppKit.NewModelFolder(), "flag.png");
            // Writes a 200 by 200 QR code for "Flag Team Blue" to a file.
            new ZXing.BarcodeWriter { Format = ZXing.BarcodeFormat.QR_CODE, Options = { Width = 200, Height = 200 } }.Write("Flag Team Blue").Save(file);
            scan.Press();
            Frames();
            // The file is given to the camera as its image, and scanning it sends a HOSTAGE_RESCUE
            // for the Blue team.
            DeviceConsole.CameraImage(file);
            Sees("HOSTAGE_RESCUE", "\"PlayerId\":127,\"TeamColor\":\"Blue\",\"DeviceIdentifier\":\"");
            // The scan button comes back once the scan is done.
            _edge.Until(() => scan.gameObject.activeSelf, "the scan button back");
        }

        // == What the app offers a caller

        [Fact]
        public void SimulateGunNotifications_ReplaysTheSessionFromItsStartWithItsTiming_AndEndsAtOnceWithoutAFile()
        {
            AppKit.Boot(AppKit.NewModelFolder());
            var data = AppKit.NewModelFolder();
            // The session file goes in "Data" beside the configured "Assets" folder.
            Application.Configure(Path.Combine(data, "Assets"), null);
            var gun = MonoSingleton<GunManager>.Instance;
            // With no session file yet, the command ends at once.
            Assert.False(gun.StateMachine.Execute<SimulateGunNotificationsCommand>().IsRunning);

            Directory.CreateDirectory(Path.Combine(data, "Data"));
            // Lines before the first $START are skipped, the In lines are replayed at their
            // offsets from $START, the Out lines are dropped, and $STOP ends the replay. For
            // example, the HIT at 01.500 minus 00.500 plays at 1 s, and the PING plays at 3 s. The
            // unprefixed $UBOX line follows the PING at the same time, and the HIT after $STOP is
            // never heard.
            File.WriteAllText(Path.Combine(data, "Data", "Session.txt"), "Log:\nx\n\nProtocol\n"
                + "LazerTag 10:00:00.000 [In]: $BOOT*\nLazerTag 10:00:00.500 [Out]: $START,1*\nLazerTag 10:00:01.000 [Out]: $LED,1*\n"
                + "LazerTag 10:00:01.500 [In]: $HIT,1,2*\nLazerTag 10:00:03.500 [In]: $PING*\n$UBOX,1*\n"
                + "LazerTag 10:00:04.000 [Out]: $STOP*\nLazerTag 10:00:04.100 [In]: $HIT,9,9*\n");
            var heard = new List<string>();
            var start = Time.time;
            // Each heard line is stamped with its loop time since start, rounded to whole seconds.
            BluetoothManager.Instance.MessageReceived += line => heard.Add(string.Format("{0:F0} {1}", Time.time - start, line));
            // The loop then runs for 6 s of loop time, past $STOP at 3.5 s.
            gun.StateMachine.Execute<SimulateGunNotificationsCommand>();
            while (Time.time < start + 6) PlayerLoop.Tick(0.02f);

            // From the first $START on: what the headset sent, at its times; the sent lines skipped; the end at $STOP.
            Assert.Equal(new[] { "1 $HIT,1,2*\r\n", "3 $PING*\r\n", "3 $UBOX,1*\r\n" }, heard.ToArray());
        }

        [Fact]
        public void EdgeGateway_ActivateListensToTheAdapter_DeactivateRemovesTheEndpoint()
        {
            AppKit.Boot(AppKit.NewModelFolder());
            var gateway = MonoSingleton<EdgeGateway>.Instance;
            var adapter = MonoSingleton<WiFiClientAdapter>.Instance;
            gateway.Activate();
            Frames();
            var endpoint = Assert.IsType<WiFiEdgeEndpoint>(gateway.Endpoint);
            // Activation creates a WiFiEdgeEndpoint that adds exactly one handler to the adapter.
            Assert.Equal(1, EdgeUIKit.AdapterListeners());

            adapter.Connect(_edge.EndPoint);
            EdgeUIKit.Accept(_edge);
            _edge.Until(() => adapter.State == EdgeClientState.Connected, "Connected");
            // Deactivation disconnects the adapter and removes the endpoint.
            gateway.Deactivate();
            _edge.Until(() => adapter.State == EdgeClientState.Disconnected, "Disconnected");
            // == goes through any equality the endpoint's type defines, and the object held from
            // before deactivation must now compare equal to null.
            Assert.True(endpoint == null);
            Assert.Null(gateway.Endpoint);
            Assert.Equal(0, EdgeUIKit.AdapterListeners());
            // A second Deactivate on an already deactivated gateway must not throw.
            gateway.Deactivate();
        }
    }
}
