/// <summary>
/// Log channel names numbered implicitly from All at 0 in declaration order, so inserting a member
/// shifts every later value.
/// </summary>
public enum MonoLogChannel {
  All,
  Exceptions,
  Leaks,
  Test,
  Core,
  UI,
  Configs,
  LTPActor,
  LazerTag,
  Messaging,
  Out,
  In,
  SettingsParser,
  Game,
  GunManager,
  Scene,
  Bluetooth,
  MultiPlayer,
  Sound,

  QRCode,
  License,

  GlobalServer,
  GS_Out,
  GS_In
}
