/*
 * Classifies the current position of a game as finished, drawn or undecided, and separately judges
 * whether one side still has material to win. Check runs its tests in a fixed order. It tests the
 * ply cap first, then the outcomes with no legal move, then insufficient material. Last comes a
 * backward walk over the move list that retracts moves on a copy of the position to find threefold
 * repetition or the fifty-move limit. Epfile reduces the en passant file to one a legal capture
 * can use, so repeated positions compare equal only when their capture options match.
 */
namespace ChessFrameWork
{
	public class  DrawChecker
	{
	    public DrawChecker ()
	    {
	    }
	
		public enum DrawType
		{
			POS_NOT_DECIDED,
			POS_MATE,
			POS_STALEMATE,
			POS_MATERIAL,
			POS_THREE_TIMES,
			POS_FIFTY_MOVES,
			POS_290_MOVES,
			POS_DRAW,
			POS_WHITE_WINS,
			POS_BLACK_WINS,
			POS_TWO_TIMES,
		};
		
		/// <summary>
		/// Returns the first verdict that applies. With bExtended the scan of recent moves is
		/// shorter, and a single earlier repetition is reported as POS_TWO_TIMES.
		/// </summary>
		public static DrawType Check (GameDescriptor _gd, bool bExtended = false)
		{
			// Tested before anything else, so a mate or stalemate at or beyond this move count is
			// still reported as the length limit.
			if (_gd.MoveNo >= 582) {
				return DrawType.POS_290_MOVES;
			}
			ChessPosition cpos = _gd.CurrentPosition;
			// With no legal move, being in check makes it mate, otherwise stalemate.
			if (!cpos.HasLegalMove ()) {
				if (cpos.IsInCheck ()) {
					return DrawType.POS_MATE;
				} else {
					return DrawType.POS_STALEMATE;
				}
			}
			Board board = _gd.GetBoard ();
			byte[] nominals = new byte[8];
			byte wB = 0;
			byte bB = 0;
			byte[] pieces = new byte[16];
			int i = 0;
			for (; i < 8; i++) {
				nominals [i] = 0;
			}
			i = 0;
			for (; i < 16; i++) {
				pieces [i] = 0;
			}
			// Counts every square, so empty squares also land in the index of Piece.NULL. Bit 1 of
			// wB/bB marks a bishop on one square colour, bit 2 a bishop on the other.
			for (byte sq = 0; sq < 64; sq++) {
				nominals [(byte)(board [sq].Nominal())]++;
				pieces [(byte)board [sq]]++;
				if (board [sq].Nominal () == Piece.BISHOP) {
					if (board [sq].IsBlack ()) {
						// Equal file and rank parity picks bit 1: square 0 and square 9 both get
						// bit 1, square 1 gets bit 2.
						if ((sq &1) == ((sq >> 3) & 1)) {
							bB |= 1;
						} else {
							bB |= 2;
						}
					} else {
						if ((sq &1) == ((sq >> 3) & 1)) {
							wB |= 1;
						} else {
							wB |= 2;
						}
					}
				}
			}
			// These counts include both sides, so the tests look at the total material on the
			// board.
			if (nominals [(byte)Piece.QUEEN] == 0 && nominals [(byte)Piece.ROOK] == 0 && nominals [(byte)Piece.PAWN] == 0) {
				// Kings alone, or kings with a single knight.
				if (nominals [(byte)Piece.BISHOP] == 0 && nominals [(byte)Piece.KNIGHT] <= 1) {
					return DrawType.POS_MATERIAL;
				}
				if (nominals [(byte)Piece.KNIGHT] == 0) {
					if (nominals [(byte)Piece.BISHOP] <= 1) {
						return DrawType.POS_MATERIAL;
					}
					// Neither side has bishops on both square colours. It is then a draw if one
					// side has no bishop, or if both have bishops only on the same colour (wB ==
					// bB == 1 or 2).
					if (wB < 3 && bB < 3) {
						if (wB == 0 || bB == 0 || wB == bB) {
							return DrawType.POS_MATERIAL;
						}
					}
				}
			}
            // Number of latest plies scanned. A flagged move type or a pawn move among them ends
            // the check as undecided, since the backward walk below stops at such moves too.
            var nRep = bExtended ? 4 : 8;
			if (_gd.MoveNo >= nRep) {
				CBCurrentLine cl = _gd.CurrentLine;
                var j = _gd.MoveNo - 1;
				for (; j >= _gd.MoveNo - nRep; j--) {
					CBMove cm = cl [j];
					// An empty entry means the list holds no earlier move, so the scan stops
					// there.
					if (cm.GetPiece () == Piece.NULL)
						break;
					// Piece & 7 drops the colour, so pawns of either side are caught.
					if (((cm.GetMoveType () & 0xF0) > 0) || (((byte)cm.GetPiece () & 7) == (byte)Piece.PAWN)) {
						return DrawType.POS_NOT_DECIDED;
					}
				}
				CastleRights castle = cpos.CastleRights;
				int epfile = Epfile (_gd.CurrentPosition);
				// Reaching a ply at or below this index without a stop means 100 plies have
				// passed. For example, at MoveNo 130 the walk returns the fifty-move result at ply
				// 30.
				int max_look = _gd.MoveNo - 100;
				// Starts at 1 for the current position itself. It is set to 0, turning off
				// repetition counting, once castling rights differ.
				int same_count = 1;
				var ply = _gd.MoveNo;
				
				ChessPosition pos = new ChessPosition (cpos);
				while (ply > 0) {
					// The moved piece still sits on cm.To before Retract, which is why the pawn
					// test reads that square.
					CBMove cm = cl [--ply];
					if ((cm.GetMoveType () & 0xF0) > 0)
						break;
					if (pos [cm.To].Nominal () == Piece.PAWN)
						break;
					if (ply <= max_look)
						return DrawType.POS_FIFTY_MOVES;
					pos.Retract (cm);
					if (same_count > 0) {
						if (pos.CastleRights != castle) {
							same_count = 0;
							// With neither a repetition nor the fifty-move limit left to find, the
							// walk stops.
							if (max_look <= 0)
								break;
						}
					}
					// Comparisons run only after every second retraction, so both positions have
					// the same side to move.
					if (ply > 0) {
						cm = cl [--ply];
						if ((cm.GetMoveType () & 0xF0) > 0)
							break;
						if (pos [cm.To].Nominal () == Piece.PAWN)
							break;
						if (ply <= max_look)
							return DrawType.POS_FIFTY_MOVES;
						pos.Retract (cm);
						if (same_count > 0) {
							if (pos.CastleRights != castle) {
								same_count = 0;
								if (max_look <= 0)
									break;
							}
							// Positions count as equal only if their usable en passant files also
							// match.
							if (epfile == Epfile (pos)) {
								if (cpos.Equals (pos)) {
									same_count++;
									if (same_count >= 3) {
										return DrawType.POS_THREE_TIMES;
									}
								}
							}
						}
					}
				}
                if (bExtended && same_count >= 2)
                    return DrawType.POS_TWO_TIMES;
			}
			return DrawType.POS_NOT_DECIDED;
		}
	
		/// <summary>
		/// Returns the en passant file only when a pawn of the side to move can legally capture
		/// onto it, else 0. The file is 1-based: ep - 1 is the target file, and ep and ep - 2 are
		/// the files beside it.
		/// </summary>
		private static int Epfile (ChessPosition cpos)
		{
			var ep = cpos.EPFile;
			if (ep > 0) {
				Board b = cpos.GetBoard ();
				if (cpos.IsBTM) {
					if (ep < 8 && b [ep, 3] == Piece.BLACK_PAWN)
						;
					else if (ep > 1 && b [ep - 2, 3] == Piece.BLACK_PAWN)
						;
					else
						ep = 0;
				} else {
					if (ep < 8 && b [ep, 4] == Piece.PAWN)
						;
					else if (ep > 1 && b [ep - 2, 4] == Piece.PAWN)
						;
					else
						ep = 0;
				}
			}
			// The first block only checks that a capturing pawn stands beside the file. This one
			// builds each possible capture and keeps ep only if one of them is legal.
			if (ep > 0) {
				bool bOk = false;
				Board b = cpos.GetBoard ();
				if (cpos.IsBTM) {
					if (ep < 8 && b [ep, 3] == Piece.BLACK_PAWN) {
						// Square numbers are file * 8 + rank, so this pawn moves from rank index 3
						// of file ep to rank index 2 of file ep - 1.
						CBMove cm = new CBMove ((byte)((ep << 3) + 3), (byte)((ep - 1 << 3) + 2), 0, 0);
						cm.CalcMoveContext (cpos);
						bOk = cpos.IsLegal (cm);
					}
					if (!bOk && ep > 1 && b [ep - 2, 3] == Piece.BLACK_PAWN) {
						CBMove cm = new CBMove ((byte)((ep - 2 << 3) + 3), (byte)((ep - 1 << 3) + 2), 0, 0);
						cm.CalcMoveContext (cpos);
						bOk = cpos.IsLegal (cm);
					}
				} else {
					if (ep < 8) {
						if (b [ep, 4] == Piece.PAWN) {
							CBMove cm = new CBMove ((byte)((ep << 3) + 4), (byte)((ep - 1 << 3) + 5), 0, 0);
							cm.CalcMoveContext (cpos);
							bOk = cpos.IsLegal (cm);
						}
					}
					if (!bOk && ep > 1) {
						if (b [ep - 2, 4] == Piece.PAWN) {
							CBMove cm = new CBMove ((byte)((ep - 2 << 3) + 4), (byte)((ep - 1 << 3) + 5), 0, 0);
							cm.CalcMoveContext (cpos);
							bOk = cpos.IsLegal (cm);
						}
					}
				}
				if (!bOk)
					ep = 0;
			}
			return ep;
		}
	
		/// <summary>
		/// True when the given side has any piece besides its king. The exception is pawnless
		/// endings where its single minor piece faces certain enemy heavy pieces and no enemy minor
		/// piece.
		/// </summary>
		public static bool CanWin (GameDescriptor _gd, bool _bBlack)
		{
			Board b = _gd.GetBoard ();
			Side onturn = _bBlack ? Side.BLACK : Side.WHITE;
			Side otherside = _bBlack ? Side.WHITE : Side.BLACK;
			byte[] pieces = new byte[16];
			bool fResult = false;
			for (int k = 0; k < 64; k++) {
				// Empty squares fall into index 0, which is why only codes above 0 count as
				// pieces.
				pieces [(byte)b [k]]++;
				if ((byte)b [k] > 0) {
					if (b [k].Side () == onturn) {
						if (b [k].Nominal () != Piece.KING) {
							fResult = true;
						}
					}
				}
			}
			if (fResult && pieces [(byte)Piece.WHITE_PAWN] == 0 && pieces [(byte)Piece.BLACK_PAWN] == 0) {
				if (pieces [(byte)Piece.QUEEN.SetSide (onturn)] == 0) {
					if (pieces [(byte)Piece.ROOK.SetSide (onturn)] == 0) {
						if ((pieces [(byte)Piece.BISHOP.SetSide (onturn)] + pieces [(byte)Piece.KNIGHT.SetSide (onturn)]) == 1) {
							if (pieces [(byte)Piece.BISHOP.SetSide (otherside)] == 0 && pieces [(byte)Piece.KNIGHT.SetSide (otherside)] == 0) {
								// A lone bishop fails against any enemy queen or rook. A lone
								// knight fails only against a queen with no rook.
								if (pieces [(byte)Piece.BISHOP.SetSide (onturn)] > 0) {
									if (pieces [(byte)Piece.QUEEN.SetSide (otherside)] > 0 || pieces [(byte)Piece.ROOK.SetSide (otherside)] > 0) {
										fResult = false;
									}
								} else if (pieces [(byte)Piece.KNIGHT.SetSide (onturn)] > 0) {
									if (pieces [(byte)Piece.QUEEN.SetSide (otherside)] > 0 && pieces [(byte)Piece.ROOK.SetSide (otherside)] == 0) {
										fResult = false;
									}
								}
							}
						}
					}
				}
			}
			return fResult;
		}
	}
}
