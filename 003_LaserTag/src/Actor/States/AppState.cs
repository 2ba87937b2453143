/*
 * Base for application states that exposes the AppController singleton as Controller.
 */
using SyroLio.Core;

namespace LaserTag.Actor.States
{
	public abstract class AppState : StateCommand
	{
		public AppController Controller
		{
			get { return MonoSingleton<AppController>.Instance; }
		}
	}
}
