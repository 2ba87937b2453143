/*
 * Sound channel selector whose only member, All, takes the implicit value 0.
 */
namespace LaserTag.Actor.Domain
{
	public enum SoundChannel
	{
		All,
	}
}
