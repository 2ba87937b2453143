/*
 * Empty abstract base that gives gun protocols the scheduled-update behaviour of
 * MonoScheduledBehaviour.
 */
#region Usings

using SyroLio.Core;

#endregion

namespace LaserTag.Actor.Hardware.Protocol
{
	public abstract class GunProtocol : MonoScheduledBehaviour
	{
	}
}
