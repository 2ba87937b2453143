/*
 * UI trigger that holds a controller until the AppController is ready. It finishes at once if the
 * app is already ready. Otherwise it waits for the Ready event.
 */
#region Usings

using SyroLio.Core;
using SyroLio.UI;

#endregion

namespace LaserTag.Actor.Triggers
{
	public sealed class WaitForAppReadyTriggerAttribute : UIControllerTriggerAttribute
	{
		public override void OnControllerStart(UIController controller)
		{
			if (MonoSingleton<AppController>.Instance.IsReady)
			{
				FinishTrigger();
			}
			else
			{
				MonoSingleton<AppController>.Instance.Ready += OnApplicationReady;
			}
		}

		private void OnApplicationReady()
		{
			// If Ready fires while IsReady is still false, the handler stays subscribed and waits
			// for a later event.
			if (MonoSingleton<AppController>.Instance.IsReady)
			{
				MonoSingleton<AppController>.Instance.Ready -= OnApplicationReady;
				FinishTrigger();
			}
		}
	}
}
