namespace ChessFrameWork
{
	public static class GameResultExt
	{
		/// <summary>
		/// Every result but GAME_UNFINISHED ends the game; an abort sets LINE and so counts too.
		/// </summary>
		public static bool Finished(this GameResult _res)
		{
			return _res != GameResult.GAME_UNFINISHED;
		}

		public static float WhitePoints(this GameResult _res)
		{
			return _res == GameResult.WHITE_WINS ? 1f : _res == GameResult.DRAW ? 0.5f : 0f;
		}

		public static float BlackPoints(this GameResult _res)
		{
			return _res == GameResult.BLACK_WINS ? 1f : _res == GameResult.DRAW ? 0.5f : 0f;
		}

		/// <summary>
		/// The result as PGN writes it (PGNUtils.ResultToString).
		/// </summary>
		public static string ToDisplayString(this GameResult _res)
		{
			return PGNUtils.ResultToString(_res);
		}
	}
}
