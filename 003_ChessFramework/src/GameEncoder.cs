/*
 * Decodes a stored game from a DataBuffer into a CBGame. Decode drops a four-byte prefix, rebuilds
 * a custom start position through DecodeBoard when the header byte is nonzero, and then reads the
 * remaining bytes as moves. Each move byte is mapped through MOVE_ENCODING_CHARMAP and reduced by
 * its own offset. The result is then expanded by NumBoard.Decode, or, for the FULL_MOVE_INFO
 * marker, read as a two-byte from/to/promotion word. Each move is played on both the ChessPosition
 * and the NumBoard, so the two must advance in the same order.
 */
using System;
using System.Linq;
using FrameWork;

namespace ChessFrameWork
{
	/// <summary>
	/// Static class that decodes encoded games from a data buffer.
	/// </summary>
	public static class GameEncoder
	{
		static readonly byte[] PIECE_TYPES = new byte[] { 1, 6, 6, 5, 5, 5, 3, 1,
													1, 6, 6, 5, 5, 5, 3, 1 };

		static readonly byte[] PIECE_INVERSE = new byte[] { 0, 32, 34, 18, 20, 22, 6, 0,
													0, 33, 35, 19, 21, 23, 7, 0 };


		static readonly byte[] MOVE_ENCODING_CHARMAP = new byte[] { 90,170,153,97,156,120,48,246,217,33,251,89,244,117,179,207,
														  138,229,61,134,20,71,41,42,47,157,19,128,51,253,27,168,
														  57,178,205,242,200,185,0,139,132,58,106,30,59,86,194,64,
														  214,53,10,84,5,186,72,131,85,11,100,103,243,191,212,6,
														  29,225,177,38,227,180,160,143,215,122,95,187,199,236,226,88,
														  175,119,218,184,209,222,98,163,62,83,142,112,65,166,174,167,
														  16,197,137,189,66,32,107,255,74,79,123,155,34,46,75,76,
														  196,245,249,173,221,210,198,39,223,44,224,4,231,9,111,109,
														  96,182,146,70,94,69,23,254,172,145,93,234,56,36,102,148,
														  115,55,108,105,21,220,40,77,150,99,114,181,37,63,144,110,
														  235,158,202,211,240,101,91,149,12,43,15,68,248,125,219,7,
														  49,67,17,206,203,193,1,171,104,232,228,113,26,247,28,129,
														  204,147,216,80,195,165,3,140,161,116,208,183,31,241,22,130,
														  118,78,151,82,87,121,8,252,35,192,213,133,14,45,54,50,
														  250,176,73,126,60,201,169,25,13,92,190,233,81,230,127,135,
														  162,152,164,141,124,154,238,239,24,136,188,237,159,52,2,18,
														};
		static readonly byte[] MOVE_DECODING_MAP = new byte[]{ 0,255,255,255,255,255,6,14,255,255,255,255,255,255,255,255,
														255,255,3,11,4,12,5,13,255,255,255,255,255,255,255,255,
														1,9,2,10,255,255,255,255,255,255,255,255,255,255,255,255,
														255,255,255,255,255,255,255,255,255,255,255,255,255,255,255,255,
};


		/// <summary>
		/// Decodes the specified data buffer with encoded moves
		/// </summary>
		/// <param name="_gm">The game receiving the decoded moves</param>
		/// <param name="_bf">Buffer holding the encoded game.</param>
		public static bool Decode(ChessFrameWork.CBGame _gm, FrameWork.DataBuffer _bf)
		{
			bool returnval = false;
			ChessPosition startPosition = null;

			// GetPosition is read before Rewind, so the write position marks the end of the data,
			// and the first 4 bytes are excluded. For example, position 20 leaves 16 payload
			// bytes.
			int bufferSize = (int)_bf.GetPosition() - 4;
			_bf.Rewind();
			byte[] rawBuffer = _bf.GetPBuffer();
			// Shifts the payload down by four within rawBuffer so that index 0 holds the header
			// byte.
			for (int i = 0; i < bufferSize; i++)
			{
				rawBuffer[i] = rawBuffer[i + 4];
			};

			if (bufferSize > 0)
			{
				// The low five bits of the header give the length of the board block, which must
				// fit inside the payload. A header of 0 skips DecodeBoard.
				if ((rawBuffer[0] & 0x1F) <= bufferSize)
				{
					uint encodingPosition = 0;
					startPosition = new ChessPosition();
					if (rawBuffer[0] > 0)
					{
						DecodeBoard(startPosition, rawBuffer);
						_gm.Moves.SetStartPosition(startPosition);
						// Moves start right after the board block. For example, header 0x4C puts
						// the first move at offset 12.
						encodingPosition = (uint)(rawBuffer[0] & 0x1F);
					}
					else
					{
						_gm.GetMoves().GetStartPosition().NormalInit = true;
						encodingPosition = 1;
					}
					NumBoard rBoard = new NumBoard();
					rBoard.Init(startPosition.Board, 1);
					while (encodingPosition < bufferSize)
					{
						// Each byte's table value is reduced by its own offset modulo 256, so the
						// same stored byte decodes differently at each offset. For example, table
						// value 10 at offset 12 gives 254.
						CBMove rNextMove = new CBMove();

						// Decode the move
						byte Enc = (byte)(MOVE_ENCODING_CHARMAP[rawBuffer[encodingPosition]] - encodingPosition);
						encodingPosition++;
						// Skip on the extra move information
						if (Enc >= NumBoard.FULL_MOVE_INFO)
						{
							// Values at or above FULL_MOVE_INFO are markers. Only the exact marker
							// with two more bytes available is expanded; anything else ends
							// decoding.
							if (Enc == NumBoard.FULL_MOVE_INFO && ((encodingPosition + 2) <= bufferSize))
							{
								uint extra_move_info = (byte)(MOVE_ENCODING_CHARMAP[rawBuffer[encodingPosition]] - encodingPosition);
								encodingPosition++;
								// The second extra byte supplies bits 8 to 15, and it is reduced
								// by its own, later offset.
								extra_move_info |= (uint)((byte)(MOVE_ENCODING_CHARMAP[rawBuffer[encodingPosition]] - encodingPosition)) << 8;
								encodingPosition++;
								DecodeCastlingExTwoByteEnc(rNextMove, extra_move_info);
							}
							else
							{
								break;
							}
						}
						else if (Enc > 0)
						{
							// A decoded value of 0 skips NumBoard.Decode and adds rNextMove as
							// constructed.
							rBoard.Decode(rNextMove, Enc, startPosition.GetBTM());
						}

						// The position plays the move first, and rBoard executes it afterwards, so
						// both stay on the same ply.
						AddNewMoveToList(startPosition, rNextMove);
						_gm.Moves.MainLine.Append(rNextMove);
						rBoard.Execute(rNextMove, startPosition);
					}
					returnval = true;
				}
			}
			return returnval;
		}

		/// <summary>
		/// Decodes the board.
		/// </summary>
		/// <param name="_rPos">The position receiving the decoded board.</param>
		/// <param name="_rBuffer">Buffer.</param>
		private static bool DecodeBoard(ChessPosition _rPos, byte[] _rBuffer)
		{
			// All 64 squares are cleared first, so squares the piece stream never reaches stay
			// empty.
			Board rBoard = _rPos.Board;
			int i;
				for (i = 0; i < 64; i++)
				{
					rBoard[i] = Piece.NULL;
				}
			int PieceCount;
			int position = 0;
			byte Mask;
			int iFlags;

			// The 0x40 flag marks castling rights and the 0x20 flag marks an en passant file; the
			// low five bits give the block length.
			iFlags = _rBuffer[position] & 0xE0;
			PieceCount = _rBuffer[position] & 0x1F;

			// A block of eight bytes or fewer returns false, leaving the board cleared and ReInit
			// uncalled.
			if (PieceCount > 8)
			{
				if (iFlags.Is(0x40))
				{
					// The block's last byte holds the rights in its low nibble and a zero-based
					// file in bits 4 to 6. For example, 0x35 gives rights 5 and EPFile 4.
					int rightBuffer = _rBuffer[PieceCount - 1] & 0xF;
					_rPos.CastleRights = (CastleRights)rightBuffer;
					if (iFlags.Is(0x20))
					{
						_rPos.EPFile = ((_rBuffer[PieceCount - 1] >> 4) & 7)+1;
					}
					else
					{
						_rPos.EPFile = 0;
					}
				}
				else
				{
					_rPos.CastleRights = CastleRights.NONE;
					if (iFlags.Is(0x20))
					{
						_rPos.EPFile = (_rBuffer[PieceCount - 1] & 7) + 1;
					}
					else
					{
						_rPos.EPFile = 0;
					}
				}
				position++;
				// The top bit of the second byte is the side to move, and piece codes start at its
				// next bit, hence Mask 64.
				_rPos.SideToMove = ((_rBuffer[position] & 128) == 0) ? Side.WHITE : Side.BLACK;

				i = 0;
				int LoadedBytes = 1;
				Mask = 64;
				for (; i < 64 && LoadedBytes < PieceCount; i++)
				{
					int PieceType = 0;
					int BitCounter = 0;
					do
					{
						PieceType <<= 1;
						if ((_rBuffer[position] & Mask) != 0)
						{
							PieceType |= 1;
						}
						BitCounter++;
						Mask >>= 1;
						if (Mask == 0)
						{
							Mask = 128;
							position++;
							LoadedBytes++;
						}
					} while ((MOVE_DECODING_MAP[PieceType] == 255) && (BitCounter < 6));
					if (MOVE_DECODING_MAP[PieceType] == 255)
					{
						break;
					}
					rBoard[i] = (Piece)MOVE_DECODING_MAP[PieceType];
				}
			}
			else
			{
				return (false);
			}
			_rPos.ReInit();
			return (true);
		}
		/// <summary>
		/// Adds the new move to list.
		/// </summary>
		/// <param name="_rPos">Position.</param>
		/// <param name="_rMove">Move.</param>
		private static void AddNewMoveToList(ChessPosition _rPos, CBMove _rMove)
		{
			// The move context is computed before Execute changes the position.
			_rMove.CalcMoveContext(_rPos);

			_rPos.Execute(new Square(_rMove.From), new Square(_rMove.To),
				_rMove.Prom);
		}

		static bool DecodeCastlingExTwoByteEnc(CBMove _rMove, uint _nMoveInfo)
		{
			// The word packs the target square in bits 0 to 5, the origin in bits 6 to 11, and in
			// bits 12 and 13 an index into the four promotion values.
			_rMove.From = (byte)((_nMoveInfo >> 6) & 0x003f);
			_rMove.To = (byte)(_nMoveInfo & 0x003f);

			_rMove.SetProm(new byte[] { 2, 5, 4, 3 }
			[(_nMoveInfo >>12)& 3]);

			_rMove.SetMoveType(0);

			return true;
		}
	}
}
