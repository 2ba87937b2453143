/*
 * Colors whose values 0 to 6 equal TeamType's member for member, so the two cast into each other
 * directly.
 */
namespace LaserTag.Edge.Client.Domain.Actor.Data
{
	public enum ColorTypeTO
	{
		Red 						= 0,
		Blue 						= 1,
		Yellow 						= 2,
		Green 						= 3,
		Purple 						= 4,
		Cyan 						= 5,
		All 						= 6,
	}
}
