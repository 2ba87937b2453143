#region Usings

using SyroLio.Core;
using SyroLio.Services;

#endregion

namespace LaserTag.Actor.Hardware.Protocol
{
	public abstract class GunProtocol : MonoScheduledBehaviour
	{
	}
}
