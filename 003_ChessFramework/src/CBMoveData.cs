/*
 * Holds one move with its game id, move number, clock time, flags and eval, and serializes it to a
 * DataBuffer as int id, three move bytes, int centiseconds, short move number, short flags, int
 * eval. Reading consumes the fields in exactly that order, so both methods must change together.
 */
using FrameWork;
namespace ChessFrameWork
{
	public class CBMoveData : FrameWork.shortFlags
	{
		public int m_nMoveNo;
		public int m_nCentiSecs;
		public int m_idGame;
		public int m_nEval;        
		/// <summary>
		/// From square, to square and promotion, in that order.
		/// </summary>
		private byte[] m_abMove = new byte[3];
		public CBMoveData()
		{
		}
		public CBMoveData(CBMove rMove, int nMoveNo, int nCentiSecs, int idGame, int nMoveEnterType)
		{
			this.m_sFlags = 0;
			this.m_abMove[0] = rMove.From;
			this.m_abMove[1] = rMove.To;
			this.m_abMove[2] = (byte)rMove.Prom;
			this.m_nCentiSecs = nCentiSecs;
			// The move number passes through short, so values beyond 16 bits are truncated, e.g.
			// 70000 becomes 4464.
			this.m_nMoveNo = (short)nMoveNo;
			this.m_idGame = idGame;
			this.m_nEval = 0;
			CBAnnotation anno = rMove.Anno;
			// A time stored in the annotation replaces the nCentiSecs argument.
			if (anno != null && anno.HasTime())
			{
				long timeTicks = anno.GetTime();
				this.m_nCentiSecs = new CBTime((int)timeTicks).GetTimeIn100th();
			}
			// The MET_OVERWRITE_MAIN bit of the entry type marks the move as overwriting; other bits are ignored
			// here.
			if ((nMoveEnterType & (int)MoveEnterType.MET_OVERWRITE_MAIN) > 0)
			{
				this.SetOverwriteMove(true);
			}
		}
		public bool ReadFromDataBuffer(DataBuffer rBuf)
		{
			this.m_idGame = rBuf.ReadInt();
			this.m_abMove[0] = rBuf.ReadByte();
			this.m_abMove[1] = rBuf.ReadByte();
			this.m_abMove[2] = rBuf.ReadByte();
			this.m_nCentiSecs = rBuf.ReadInt();
			this.m_nMoveNo = rBuf.ReadShort();
			this.m_sFlags = rBuf.ReadShort();
			this.m_nEval = rBuf.ReadInt();
			return true;
		}
		public void WriteToDataBuffer(DataBuffer rBuf)
		{
			rBuf.WriteInt(this.m_idGame);
			rBuf.WriteByte(this.m_abMove[0]);
			rBuf.WriteByte(this.m_abMove[1]);
			rBuf.WriteByte(this.m_abMove[2]);
			rBuf.WriteInt(this.m_nCentiSecs);
			rBuf.WriteShort((short)this.m_nMoveNo);
			rBuf.WriteShort(this.m_sFlags);
			rBuf.WriteInt(this.m_nEval);
		}
		public void SetOverwriteMove(bool b)
		{
			base.SETFLAG(2, b);
		}
		public CBMove GetMove()
		{
			return new CBMove(this.m_abMove[0], this.m_abMove[1], this.m_abMove[2], 63);
		}
		private int GetTimeTicks()
		{
			// Each centisecond is ten ticks, e.g. 150 centiseconds give 1500 ticks.
			return this.m_nCentiSecs * 10;
		}
		public void FillAnnotation(CBMove rMove)
		{
			CBAnnotation anno = rMove.GetOrCreatePAnnotation();
			// The stored time is written only when the move yields an annotation.
			if (anno != null)
			{
				anno.SetTicks(this.GetTimeTicks());
			}
		}
	}
}
