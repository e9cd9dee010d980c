/*
 * Maps evaluation symbol numbers to their printed signs; GetStr casts any int to PositionEval, so
 * a number other than the seven listed values gives an empty string.
 */
namespace ChessFrameWork
{
	/// <summary>
	/// Evaluation symbols, numbered as PGN's NAGs.
	/// </summary>
	public class CBSymbol
	{
		public enum PositionEval
		{
			EV_EQUAL = 10,
			EV_WHITE_SLIGHTLY_BETTER = 14,
			EV_BLACK_SLIGHTLY_BETTER = 15,
			EV_WHITE_BETTER = 16,
			EV_BLACK_BETTER = 17,
			EV_WHITE_WINS = 18,
			EV_BLACK_WINS = 19
		}

		public static string GetStr(int _nSym)
		{
			// Example: 16 gives "+/-", while 12 matches no case and gives "".
			switch ((PositionEval)_nSym)
			{
				case PositionEval.EV_EQUAL: return "=";
				case PositionEval.EV_WHITE_SLIGHTLY_BETTER: return "+=";
				case PositionEval.EV_BLACK_SLIGHTLY_BETTER: return "=+";
				case PositionEval.EV_WHITE_BETTER: return "+/-";
				case PositionEval.EV_BLACK_BETTER: return "-/+";
				case PositionEval.EV_WHITE_WINS: return "+-";
				case PositionEval.EV_BLACK_WINS: return "-+";
				default: return "";
			}
		}
	}
}
