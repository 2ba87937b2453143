using System.Collections.Generic;
using System.Linq;
using LaserTag.Actor.Domain;
using LaserTag.Actor.Hardware.Bluetooth;
using LaserTag.Actor.Hardware.Guns;
using LaserTag.Actor.Hardware.Guns.Domain;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Notifications;
using LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests;
using LaserTag.Actor.Hardware.Guns.Messages.Serialization;
using LaserTag.Actor.Hardware.Guns.States;
using SyroLio.Core;
using Tests.App;
using UnityEngine;
using Xunit;

namespace Tests.Game
{
    // The headset's messages and link: serialization, parsing across reads, and the gun manager's reconnect tries.
    [Collection("PlayerLoop")]
    public sealed class HeadsetTests
    {
        [Fact]
        public void Requests_AreSerializedAsDollarTypeCommaValuesStarCrLf()
        {
            Assert.Equal("$LED,3,1,*\r\n", MessageService.Serialize(new LED(LedColorType.Green, true)));
            Assert.Equal("$INDOOR,0,*\r\n", MessageService.Serialize(new INDOOR(false)));
            Assert.Equal("$IRTX,100,15,126,6,127,0,0,0,0,0,0,*\r\n",
                MessageService.Serialize(new IRTX(IRDirection.All, BulletType.UtilityBox, 126, TeamType.All, 127, false, 0, 0, 0, 0, false)));
            Assert.Equal("$HADSK,*\r\n", MessageService.Serialize(new LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests.HADSK()));
        }

        [Fact]
        public void Parse_SplitsWholeMessages_KeepsThePartialTail_AndSkipsWhatItCannotRead()
        {
            var result = MessageService.Parse("$HIT,10,5,1,9,0,2,*\r\n$FOO,1,*\r\n$HIT,x,5,1,9,0,2,*\r\n$LED,3,1,*\r\n$HIT,0,7");
            Assert.Equal("$HIT,0,7", result.Tail);
            Assert.Equal(2, result.Messages.Count);
            var hit = (HIT) result.Messages[0];
            Assert.Equal(new object[] { BulletType.Grenade, 5, TeamType.Blue, 9, 0, IRDirection.Left }, new object[] { hit.BulletType, hit.Value, hit.Team, hit.Damage, hit.FieldId, hit.Direction });
            Assert.True(((LED) result.Messages[1]).IsUsedGreenLed);

            result = MessageService.Parse(result.Tail + ",0,3,0,0,*\r\n");
            Assert.Null(result.Tail);
            Assert.Equal(7, ((HIT) result.Messages.Single()).Value);
        }

        private static GunInfo Headset()
        {
            return new GunInfo(new BluetoothDeviceInfo("LTPsensor-1234-DevB", "00:11:22:33:44:55"));
        }

        private static GunManager Connected()
        {
            AppKit.Boot(AppKit.NewModelFolder());
            var gun = GunManager.Instance;
            GameKit.Wait(0.1f);
            gun.Connect(Headset());
            GameKit.Run(() => gun.IsOnline, 5);
            return gun;
        }

        [Fact]
        public void OnlineGun_JoinsReadsSplitAnywhere_IntoMessages()
        {
            var gun = Connected();
            var hits = new List<int>();
            gun.MessageReceived += m => hits.Add(((HIT) m).Value);
            BluetoothManager.Instance.OnMessageReceived("$HIT,0,5,0,9,0,0,*\r\n$HI");
            BluetoothManager.Instance.OnMessageReceived("T,0,6,0,");
            BluetoothManager.Instance.OnMessageReceived("\r\n");
            BluetoothManager.Instance.OnMessageReceived("9,0,0,*\r\n");
            Assert.Equal(new[] { 5, 6 }, hits);
        }

        [Fact]
        public void ConnectInfinitely_TriesEveryTwoSecondsUntilTheHeadsetIsBack()
        {
            AppKit.Boot(AppKit.NewModelFolder());
            Assert.Null(GunManager.Instance.ConnectInfinitely());
            var gun = Connected();
            var failures = 0;
            BluetoothManager.Instance.ConnectionChanged += s => { if (s == BluetoothDeviceConnectionState.UnableToConnect) failures++; };
            DeviceConsole.LoseHeadset(4);
            GameKit.Run(() => gun.StateMachine.State is GunIdleState, 1);
            var token = gun.ConnectInfinitely();
            var connected = false;
            token.AddResponder(new Responder<StateCommand>(c => connected = true));
            GameKit.Wait(5.2f);
            Assert.Equal(2, failures);
            Assert.False(connected);
            GameKit.Run(() => connected, 1);
            Assert.True(gun.IsOnline);
        }
    }
}
