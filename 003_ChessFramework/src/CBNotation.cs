using System.Linq;
using LWPGNParser;

namespace ChessFrameWork
{
	/// <summary>
	/// Reads moves as written in games: SAN as PGNMove parses it (Nf3, exd5, Rad1, e8=Q), castling
	/// with O or 0, and long algebraic as engines write it (e2e4, e7e8q).
	/// </summary>
	public class CBNotation
	{
		/// <summary>
		/// The legal move of _pos that _strMove names, or null if none or more than one fits.
		/// </summary>
		public CBMove ParseMove(ChessPosition _pos, string _strMove)
		{
			string s = (_strMove ?? "").TrimEnd('+', '#', '!', '?');
			var mvs = _pos.GetLegalMoves().AsEnumerable();
			if (s.Length > 2 && s.Trim('O', '0', '-').Length == 0)
			{
				// Two letters castle short (the king goes two columns right), three long.
				int step = s.Count(_c => _c != '-') == 2 ? 16 : -16;
				mvs = mvs.Where(_m => _m.Piece.Nominal() == Piece.KING && _m.To - _m.From == step);
			}
			else
			{
				PGNMove pm = new PGNMove(s);
				mvs = mvs.Where(_m => _m.To == pm.To && _m.Prom == pm.Prom
					&& (pm.Moved == Piece.NULL || _m.Piece.Nominal() == pm.Moved)
					&& (pm.FromCol < 0 || _m.From >> 3 == pm.FromCol) && (pm.FromRow < 0 || _m.FromRow == pm.FromRow));
			}
			var fit = mvs.Take(2).ToList();
			return fit.Count == 1 ? fit[0] : null;
		}
	}
}
