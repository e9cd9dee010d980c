using ChessFrameWork;
using FrameWork;

namespace PlayChess
{
	/// <summary>
	/// A challenge formula as the formula editor and the stored settings keep it.
	/// </summary>
	public class FormulaContainer : IDataBufferSerializable
	{
		public FormulaContainer() : this(new ChallengeFormula())
		{
		}

		public FormulaContainer(ChallengeFormula _formula)
		{
			Formula = _formula;
		}

		public ChallengeFormula Formula { get; private set; }

		public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			return Formula.ReadFromDataBuffer(_pDataBuf);
		}

		public void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			Formula.WriteToDataBuffer(_pDataBuf);
		}
	}
}
