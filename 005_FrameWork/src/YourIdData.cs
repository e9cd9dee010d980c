/*
 * The message constructor reads seven ints and then the daily resources. WriteToDataBuffer writes
 * the same fields in the same order, so a change to either method must be made in the other too.
 */
namespace FrameWork
{
	/// <summary>
	/// Payload of YOURID: session id, compressed rank, minutes from UTC, crypt key, default group,
	/// broadcast group, default playing group, then the daily resources.
	/// </summary>
	public class YourIdData
	{
		public YourIdData()
		{
		}

		public YourIdData(CSocketsMessage _rMsg)
		{
			DataBuffer pDataBuf = _rMsg.GetRewindDataBuf();
			this.m_nId = pDataBuf.ReadInt();
			this.m_nRank = pDataBuf.ReadInt();
			this.m_nMinutesFromUTC = pDataBuf.ReadInt();
			this.m_nCryptKey = pDataBuf.ReadInt();
			this.m_nIdDefaultGroup = pDataBuf.ReadInt();
			this.m_nIdBroadcastGroup = pDataBuf.ReadInt();
			this.m_nIdDefaultPlayingGroup = pDataBuf.ReadInt();
			// The daily resources read their own part of the buffer after the seventh int, and
			// their success flag is not kept.
			this.m_aDailyResources.ReadFromDataBuffer(pDataBuf);
		}

		/// <summary>
		/// Same field order as the constructor, so these bytes placed in a YOURID message read back
		/// to equal values.
		/// </summary>
		public void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteInt(this.m_nId);
			_pDataBuf.WriteInt(this.m_nRank);
			_pDataBuf.WriteInt(this.m_nMinutesFromUTC);
			_pDataBuf.WriteInt(this.m_nCryptKey);
			_pDataBuf.WriteInt(this.m_nIdDefaultGroup);
			_pDataBuf.WriteInt(this.m_nIdBroadcastGroup);
			_pDataBuf.WriteInt(this.m_nIdDefaultPlayingGroup);
			this.m_aDailyResources.WriteToDataBuffer(_pDataBuf);
		}

		public int m_nId;

		public int m_nRank;

		public int m_nMinutesFromUTC;

		public int m_nCryptKey;

		public int m_nIdDefaultGroup;

		public int m_nIdBroadcastGroup;

		public int m_nIdDefaultPlayingGroup;

		public DailyResources m_aDailyResources = new DailyResources();
	}
}
