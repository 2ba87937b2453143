using System;
using SyroLio.Core;

namespace SyroLio.UI.Commands {
  // Finishes after the number of seconds given as its argument.
  public sealed class TimeCommand : StateCommand {
    protected override void OnStart(params object[] args) {
      base.OnStart(args);
      ScheduleUpdate(Convert.ToSingle(args[0]));
    }

    protected override void OnScheduledUpdate() {
      base.OnScheduledUpdate();
      FinishCommand();
    }
  }
}
