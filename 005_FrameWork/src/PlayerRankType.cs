/*
 * Player ranks with NONE at -1, so GUEST is 0 and NUM equals eleven.
 */
namespace FrameWork
{
	public enum PlayerRankType
	{
		NONE = -1,
		GUEST,
		PAWN,
		KNIGHT,
		BISHOP,
		ROOK,
		QUEEN,
		KING,
		TOPGM,
		VIP,
		SYSOP,
		VELLAZA,
		NUM
	}
}
