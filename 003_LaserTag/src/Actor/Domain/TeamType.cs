/*
 * Team identifiers 0 to 5 plus All at 6, matching ColorTypeTO member for member.
 */
namespace LaserTag.Actor.Domain
{
	public enum TeamType
	{
		Red 					= 0,
		Blue 					= 1,
		Yellow 					= 2,
		Green 					= 3,
		Purple 					= 4,
		Cyan 					= 5,

		All 					= 6,
	}
}
