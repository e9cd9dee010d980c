namespace ChessFrameWork
{
	/// <summary>
	/// A move as game actions send it: squares, move type and promotion piece.
	/// </summary>
	public class MoveRecord
	{
		public byte frSq;
		public byte toSq;
		public byte nType;
		public byte nProm;

		public MoveRecord()
		{
		}

		public MoveRecord(CBMove _mv)
		{
			frSq = _mv.From;
			toSq = _mv.To;
			nType = (byte)_mv.GetMoveType();
			nProm = (byte)_mv.Prom;
		}

		public bool SquareEqual(MoveRecord _mr)
		{
			return _mr != null && frSq == _mr.frSq && toSq == _mr.toSq;
		}
	}
}
