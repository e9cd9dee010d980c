/*
 * Player gender categories; PG_LAST comes after all the other values.
 */
namespace FrameWork
{
	public enum PlayerGender
	{
		PG_UNKNOWN,
		PG_FEMALE,
		PG_MALE,
		PG_COMPUTER,
		PG_CENTAUR,
		PG_LAST
	}
}
