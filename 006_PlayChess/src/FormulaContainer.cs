using ChessFrameWork;
using FrameWork;

namespace PlayChess
{
	/// <summary>
	/// A challenge formula as the formula editor and the stored settings keep it: its own data,
	/// then the strength and clock choices, which the formula itself does not write.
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
			bool bOK = Formula.ReadFromDataBuffer(_pDataBuf);
			Formula.m_eStrengthType = (FormulaStrengthType)_pDataBuf.ReadInt();
			Formula.m_eClockType = (FormulaClockType)_pDataBuf.ReadInt();
			return bOK;
		}

		public void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			Formula.WriteToDataBuffer(_pDataBuf);
			_pDataBuf.WriteInt((int)Formula.m_eStrengthType);
			_pDataBuf.WriteInt((int)Formula.m_eClockType);
		}
	}
}
