/*
 * Holds one Elo value per rating-type slot and stores the values in a packed layout of five
 * rounds. Each round writes slots k and k + 15, then slots k + 5 and k + 10, as two shorts when
 * the higher slot exists, else the lower slot alone as an int. Values are cut to 12 bits, 0 to
 * 4095. A trailing length, written as 0, lets readers skip data added later, and reading must
 * mirror writing exactly.
 */
using FrameWork;

namespace ChessFrameWork {
public class EloRating : IDataBufferSerializable
{
	public EloRating()
	{
	}

	public void WriteToDataBuffer (DataBuffer _pDataBuf)
	{
		for (int k = 0; k < 5; k++) {
			if (k + 15 < (int)EloConsts.ELOREPORT_TYPE_NB) {
				_pDataBuf.WriteShort ((short)(m_anElo[k] & 0xfff));
				_pDataBuf.WriteShort ((short)(m_anElo[k + 15] & 0xfff));
			} else {
				_pDataBuf.WriteInt (m_anElo[k] & 0xfff); 
			}
			if (k + 10 < (int)EloConsts.ELOREPORT_TYPE_NB) {
				_pDataBuf.WriteShort ((short)(m_anElo[k + 5] & 0xfff));
				_pDataBuf.WriteShort ((short)(m_anElo[k + 10] & 0xfff));
			} else {
				_pDataBuf.WriteInt (m_anElo[k + 5] & 0xfff);
			}
		}
		_pDataBuf.WriteInt (0);
	}

	public bool ReadFromDataBuffer (DataBuffer _pDataBuf)
	{
		for (int k = 0; k < 5; k++) {
			if (k + 15 < (int)EloConsts.ELOREPORT_TYPE_NB) {
				m_anElo[k] = _pDataBuf.ReadShort () & 0xfff;
				m_anElo[k + 15] = _pDataBuf.ReadShort () & 0xfff;
			} else {
				m_anElo[k] = _pDataBuf.ReadInt () & 0xfff; 
			}
			if (k + 10 < (int)EloConsts.ELOREPORT_TYPE_NB) {
				m_anElo[k + 5] = _pDataBuf.ReadShort () & 0xfff;
				m_anElo[k + 10] = _pDataBuf.ReadShort () & 0xfff;
			} else {
				m_anElo[k + 5] = _pDataBuf.ReadInt () & 0xfff;
			}
		}
		int len = _pDataBuf.ReadInt ();
		_pDataBuf.Skip (len);
		return true;
	}

	/// <summary>
	/// True when any slot holds a nonzero value.
	/// </summary>
	public bool HasRating ()
	{
		for (int i = 0; i < (int)EloConsts.ELOREPORT_TYPE_NB; i++) {
			if (m_anElo [i] != 0)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Slots come from EloResultData.GetArrayIndex, so rating types that map to the same slot share
	/// one value.
	/// </summary>
	public int GetElo (RatingType eType) { return m_anElo[EloResultData.GetArrayIndex (eType)]; }
	public void SetElo (int nElo, RatingType eType) { m_anElo[EloResultData.GetArrayIndex (eType)] = nElo; }

	private int[] m_anElo = new int[(int)EloConsts.ELOREPORT_TYPE_NB];
	private int[] PI = new int[5];
}

}
