/*
 * Holds one rated game and moves it to and from a 9-byte record: record number, result, rating
 * type, gauge, opponent Elo and flags. The opponent Elo field shares its 16 bits with one
 * rating-type bit, 4096. Reading moves that bit into the type, and writing moves it back.
 */
using System;
using FrameWork;

namespace ChessFrameWork {

	public class EloResultItem : byteFlags, IDataBufferSerializable
	{
		public EloResultItem ()
		{
			m_nOppRecordNo = 0;
			m_eResult = 0;
			m_eRatingType = 0;
			m_nOppElo = 0;
			m_bFlags = 0;
			m_nGauge = 0;
		}

		/// <summary>
		/// One game: the opponent's record number and Elo, the result in half points (0 lost, 1
		/// draw, 2 won) and the rating type.
		/// </summary>
		public EloResultItem (int _nOppRecordNo, byte _eResult, RatingType _eRatingType, short _nOppElo) : this ()
		{
			m_nOppRecordNo = _nOppRecordNo;
			m_eResult = _eResult;
			m_eRatingType = _eRatingType;
			m_nOppElo = _nOppElo;
		}

		public bool ReadFromDataBuffer (DataBuffer _pDataBuf)
		{
			m_nOppRecordNo = _pDataBuf.ReadInt ();
			// An out-of-range record number fails with only that int consumed.
			if (m_nOppRecordNo >= 0 && m_nOppRecordNo < 20000000) {
				// Only the low two bits count, and 3 falls back to 0.
				m_eResult = (byte)(_pDataBuf.ReadBYTE () & 3);
				if (m_eResult > 2)
					m_eResult = 0;
				m_eRatingType = (RatingType)_pDataBuf.ReadBYTE (); 
				// The stored gauge byte is skipped and the gauge is reset to 0.
				_pDataBuf.ReadBYTE ();
				m_nGauge = 0;
				m_nOppElo = (short)_pDataBuf.ReadUShort ();
				m_eRatingType = (RatingType)((int)m_eRatingType | (m_nOppElo & 4096));
				// Leaves the Elo in 12 bits, 0 to 4095.
				m_nOppElo &= 4095;
				m_bFlags = _pDataBuf.ReadBYTE ();
				return true;
			}
			return false;
		}

		public void WriteToDataBuffer (DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteInt (m_nOppRecordNo);
			_pDataBuf.WriteBYTE (m_eResult);
			// The byte cast keeps the low 8 type bits; bit 4096 is written with the Elo below.
			_pDataBuf.WriteBYTE ((byte)m_eRatingType);
			_pDataBuf.WriteBYTE (m_nGauge);
			ushort nRatingOpp = (ushort)(m_nOppElo & 4095);
			nRatingOpp |= (ushort)((int)m_eRatingType & 4096);
			_pDataBuf.WriteUShort (nRatingOpp);
			_pDataBuf.WriteBYTE (m_bFlags);
		}

		public RatingType Type { get { return m_eRatingType; } }
		public byte GetResult () { return m_eResult; }
		public short GetOppElo () { return m_nOppElo; }
		public int OppElo { get { return m_nOppElo; } }
		public int ResInt { get { return m_eResult; } }
		public GameResult Result { get { return (GameResult)m_eResult; } }

		protected RatingType m_eRatingType;
		protected int m_nOppRecordNo;
		protected short m_nOppElo;
		protected byte m_eResult;
		protected byte m_nGauge;
		public byte ELORESULT_WHITE = 1;
	};

}
