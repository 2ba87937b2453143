/*
 * LED colors; Red to Cyan share TeamType's values 0 to 5, while 6 here is White rather than All.
 */
namespace LaserTag.Actor.Hardware.Guns.Domain.Messages.Requests
{
	public enum LedColorType
	{
        Red 		= 0,
        Blue 		= 1,
        Yellow 		= 2,
        Green 		= 3,
        Purple 		= 4,
        Cyan 		= 5,
        White 		= 6,
        Disabled 	= 7
	}
}
