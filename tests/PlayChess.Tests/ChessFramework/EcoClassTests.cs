using ChessFrameWork;
using Xunit;

namespace PlayChess.Tests.ChessFramework
{
	public class EcoClassTests
	{
		static CBGame Classified(string _strMoves)
		{
			CBGame gm = ChessRulesTests.Play(_strMoves).GetGame();
			EcoClass.Instance.Classify(gm);
			return gm;
		}

		[Fact]
		public void ClassifyGivesTheCodeOfTheDeepestKnownPosition()
		{
			Assert.Equal(CHeader.StringToECO("B90"), Classified("e4 c5 Nf3 d6 d4 cxd4 Nxd4 Nf6 Nc3 a6").Header.ECOCode);
			// Found by position, so a transposition counts.
			Assert.Equal(CHeader.StringToECO("D02"), Classified("Nf3 d5 d4").Header.ECOCode);
			// E97 ends at ply 14, the deepest the list looks; the game goes on.
			Assert.Equal(CHeader.StringToECO("E97"), Classified("d4 Nf6 c4 g6 Nc3 Bg7 e4 d6 Nf3 O-O Be2 e5 O-O Nc6 d5").Header.ECOCode);
			// Past the list's lines the code is that of the last known position, at ply 10.
			Assert.True(EcoClass.Instance.Classify(ChessRulesTests.Play("e4 e5 Nf3 Nc6 Bb5 a6 Ba4 Nf6 O-O Be7 Re1 b5").GetGame(), out ushort code, out int ply));
			Assert.Equal((CHeader.StringToECO("C84"), 10), (code, ply));
		}

		[Fact]
		public void AGameWithNoKnownOpeningIsNotClassified()
		{
			CBGame gm = ChessRulesTests.Play("a3 h6 h3").GetGame();
			Assert.False(EcoClass.Instance.Classify(gm));
			Assert.Equal(0, gm.Header.ECOCode);
		}
	}
}
