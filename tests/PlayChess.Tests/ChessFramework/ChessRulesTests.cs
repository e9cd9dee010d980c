using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ChessFrameWork;
using FrameWork;
using Xunit;
using DT = ChessFrameWork.DrawChecker.DrawType;

namespace PlayChess.Tests.ChessFramework
{
	public class ChessRulesTests
	{
		internal static int Sq(string _strSq)
		{
			return ((_strSq[0] - 'a') << 3) + _strSq[1] - '1';
		}

		/// <summary>
		/// Plays SAN moves one by one on _gd (a new game by default), as a user enters them.
		/// </summary>
		internal static GameDescriptor Play(string _strMoves, GameDescriptor _gd = null)
		{
			GameDescriptor gd = _gd ?? new GameDescriptor();
			foreach (string san in _strMoves.Split(' ', StringSplitOptions.RemoveEmptyEntries))
			{
				CBMove mv = new CBNotation().ParseMove(gd.CurrentPosition, san);
				Assert.True(mv != null && gd.MakeMove(mv) != null, "move " + san);
			}
			return gd;
		}

		/// <summary>
		/// A game from a set-up position: "Ke1 ke8" puts a white and a black king.
		/// </summary>
		static GameDescriptor SetUp(string _strPieces)
		{
			ChessPosition pos = new ChessPosition();
			for (int i = 0; i < 64; i++)
				pos.Board[i] = Piece.NULL;
			foreach (string s in _strPieces.Split(' '))
			{
				PieceExt.TryParse(s[0], out Piece p);
				pos.Board[Sq(s.Substring(1))] = p.SetSide(char.IsLower(s[0]) ? Side.BLACK : Side.WHITE);
			}
			pos.ReInit();
			CBGame gm = new CBGame();
			gm.Moves.SetStartPosition(pos);
			return new GameDescriptor(gm);
		}

		[Fact]
		public void DrawCheckerFindsMateStalemateAndInsufficientMaterial()
		{
			Assert.Equal(DT.POS_MATE, DrawChecker.Check(Play("f3 e5 g4 Qh4")));
			Assert.Equal(DT.POS_NOT_DECIDED, DrawChecker.Check(Play("e4 f6 Qh5")));
			Assert.Equal(DT.POS_STALEMATE, DrawChecker.Check(Play("e3 a5 Qh5 Ra6 Qxa5 h5 h4 Rah6 Qxc7 f6 Qxd7 Kf7 Qxb7 Qd3 Qxb8 Qh7 Qxc8 Kg6 Qe6")));
			Assert.Equal(DT.POS_MATERIAL, DrawChecker.Check(Play("Nc3", SetUp("Ke1 Nb1 ke8"))));
			// Bishops on squares of one colour cannot mate; on both colours they might.
			Assert.Equal(DT.POS_MATERIAL, DrawChecker.Check(Play("Bd3", SetUp("Ke1 Bf1 ke8 bc8"))));
			Assert.Equal(DT.POS_NOT_DECIDED, DrawChecker.Check(Play("Bd3", SetUp("Ke1 Bf1 ke8 bf8"))));
			Assert.Equal(DT.POS_NOT_DECIDED, DrawChecker.Check(Play("Rh2", SetUp("Ke1 Rh1 ke8"))));
		}

		[Fact]
		public void DrawCheckerCountsRepetitionsAndTheFiftyMoveRule()
		{
			const string SHUFFLE = "Nf3 Nf6 Ng1 Ng8 ";
			GameDescriptor gd = Play(SHUFFLE);
			Assert.Equal(DT.POS_NOT_DECIDED, DrawChecker.Check(gd));
			Assert.Equal(DT.POS_TWO_TIMES, DrawChecker.Check(gd, true));
			Assert.Equal(DT.POS_THREE_TIMES, DrawChecker.Check(Play(SHUFFLE, gd)));

			// The kings come home without their castling rights: the position after e4 e5 differs.
			gd = Play("e4 e5 Ke2 Ke7 Ke1 Ke8 Ke2 Ke7 Ke1 Ke8");
			Assert.Equal(DT.POS_NOT_DECIDED, DrawChecker.Check(gd));
			Assert.Equal(DT.POS_THREE_TIMES, DrawChecker.Check(Play("Ke2 Ke7 Ke1 Ke8", gd)));

			// After d5 White could take en passant, so that first position is not the same.
			gd = Play("e4 Nf6 e5 d5 Nf3 Nfd7 Ng1 Nf6 Nf3 Nfd7 Ng1 Nf6");
			Assert.Equal(DT.POS_NOT_DECIDED, DrawChecker.Check(gd));
			Assert.Equal(DT.POS_THREE_TIMES, DrawChecker.Check(Play("Nf3 Nfd7 Ng1 Nf6", gd)));

			// 99 plies without a pawn move or capture, ending in a new position, then the 100th; a
			// pawn move among them starts the count again.
			gd = Play(string.Concat(Enumerable.Repeat(SHUFFLE, 24)) + "Nc3 Nc6 Nf3");
			Assert.Equal(DT.POS_NOT_DECIDED, DrawChecker.Check(gd));
			Assert.Equal(DT.POS_FIFTY_MOVES, DrawChecker.Check(Play("Nf6", gd)));
			Assert.Equal(DT.POS_NOT_DECIDED, DrawChecker.Check(Play(string.Concat(Enumerable.Repeat(SHUFFLE, 24)) + "Nc3 Nc6 e4 Nf6")));
		}

		/// <summary>
		/// The buffer as OnlineDataUtil.ReadGame hands it on: an int length, the header (and board)
		/// bytes, then each move code through the encoder's char map, offset by its position.
		/// </summary>
		static DataBuffer Encode(byte[] _aHead, params int[] _aCodes)
		{
			byte[] map = (byte[])typeof(GameEncoder).GetField("MOVE_ENCODING_CHARMAP", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
			List<byte> l = new List<byte>(_aHead);
			foreach (int c in _aCodes)
				l.Add((byte)Array.IndexOf(map, (byte)(c + l.Count)));
			DataBuffer buf = new DataBuffer();
			buf.WriteInt(l.Count);
			buf.WriteData(l.ToArray(), l.Count);
			return buf;
		}

		[Fact]
		public void GameEncoderDecodesMovesFromTheStartAndFromASetUpBoard()
		{
			// Codes number the legal moves square by square from a1: e4, e5, Nf3.
			CBGame gm = new CBGame();
			Assert.True(GameEncoder.Decode(gm, Encode(new byte[] { 0 }, 12, 12, 25)));
			Assert.True(gm.Moves.StartPosInfo.NormalInit);
			Assert.Equal("e2e4 e7e5 g1f3", string.Join(" ", gm.Moves.MainLine));

			// Ke1 Rh1 ke8, white to move, may castle short: the header byte holds the castling flag
			// and the length; the side bit and a prefix code a square follow, then the rights byte.
			string bits = "0" + string.Concat(Enumerable.Range(0, 64).Select(s => s == 32 ? "100000" : s == 39 ? "100001" : s == 56 ? "10110" : "0"));
			byte[] head = new byte[12];
			head[0] = 0x40 | 12;
			for (int i = 0; i < 10; i++)
				head[i + 1] = Convert.ToByte(bits.PadRight(80, '0').Substring(8 * i, 8), 2);
			head[11] = (byte)CastleRights.W00;
			// O-O comes as full move info (from << 6 | to); then Kd7, the third of d8, e7, d7.
			int ooInfo = 32 << 6 | 48;
			gm = new CBGame();
			Assert.True(GameEncoder.Decode(gm, Encode(head, NumBoard.FULL_MOVE_INFO, ooInfo & 255, ooInfo >> 8, 3)));
			ChessPosition start = gm.Moves.GetStartPosition().GetPosition();
			Assert.Equal(Piece.KING, start[Sq("e1")]);
			Assert.Equal(CastleRights.W00, start.CastleRights);
			GameDescriptor gd = new GameDescriptor(gm);
			gd.GotoEnd();
			Assert.Equal(2, gd.MoveNo);
			Assert.Equal(Piece.KING, gd.GetBoard()[Sq("g1")]);
			Assert.Equal(Piece.ROOK, gd.GetBoard()[Sq("f1")]);
			Assert.Equal(Piece.BLACK_KING, gd.GetBoard()[Sq("d7")]);
			Assert.False(gd.GetBTM());
		}

		[Fact]
		public void GameFromSanMovesHasItsPositionAndSideToMove()
		{
			// En passant, promotion and castling on both wings.
			GameDescriptor gd = Play("e4 d5 e5 f5 exf6 Nc6 fxg7 Nf6 gxh8=Q Bg4 Nf3 e6 Bb5 Qd7 O-O O-O-O");
			Board b = gd.GetBoard();
			Assert.Equal(Piece.NULL, b[Sq("f5")]);
			Assert.Equal(Piece.BLACK_BISHOP, b[Sq("g4")]);
			Assert.Equal(Piece.QUEEN, b[Sq("h8")]);
			Assert.Equal(Piece.KING, b[Sq("g1")]);
			Assert.Equal(Piece.ROOK, b[Sq("f1")]);
			Assert.Equal(Piece.BLACK_KING, b[Sq("c8")]);
			Assert.Equal(Piece.BLACK_ROOK, b[Sq("d8")]);
			Assert.False(gd.GetBTM());
			Assert.Equal(16, gd.MoveNo);
			Assert.Equal(9, gd.CurrentPosition.MoveNo);
		}

		[Fact]
		public void IllegalMovesAreRefused()
		{
			CBNotation nota = new CBNotation();
			// In check, through an attacked square, en passant one move late.
			Assert.Null(nota.ParseMove(Play("e4 d5 Bb5").CurrentPosition, "e5"));
			Assert.Null(nota.ParseMove(SetUp("Ke1 Rh1 ke8 rf8").CurrentPosition, "O-O"));
			Assert.Null(nota.ParseMove(Play("e4 a6 e5 d5 a3 a5").CurrentPosition, "exd6"));
			Assert.Null(nota.ParseMove(new ChessPosition(), "Nd2"));

			GameDescriptor gd = Play("e4");
			Assert.Null(gd.MakeMove(new CBMove((byte)Sq("e7"), (byte)Sq("e4"), 0, 0)));
			Assert.Null(gd.MakeMove(new CBMove((byte)Sq("e4"), (byte)Sq("e5"), 0, 0)));
			Assert.Equal(1, gd.MoveNo);
			Assert.True(gd.GetBTM());
		}
	}
}
