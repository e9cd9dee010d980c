/*
 * Chess variants; GAME_TYPE_COUNT comes last and equals the number of variants, six.
 */
namespace FrameWork
{
	public enum GameType
	{
		GAME_TYPE_CLASSICAL_CHESS,
		GAME_TYPE_GIVEAWAY_CHESS,
		GAME_TYPE_CHESS_960,
		GAME_TYPE_OUK_CHATRANG,
		GAME_TYPE_TWIN_CHESS,
		GAME_TYPE_ILLEGAL_CHESS,
		GAME_TYPE_COUNT
	}
}
