/*
 * Blink repeat counts where Off, Once and ThreeTimes equal their counts, and Infinite is 100.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
	public enum BlinkLoopType
	{
		Off 			= 0,
        Once 			= 1,
		ThreeTimes 		= 3,
		Infinite 		= 100,
	}
}
