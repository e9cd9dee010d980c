/*
 * Reads and writes a lobby client record: int id, a UTF-8 name of at most 64 bytes, the compressed
 * rank as an int, then connection quality and flags as shorts. The status is not part of this
 * record. Each Has method tests one flag bit.
 */
namespace FrameWork
{
	/// <summary>
	/// A client in a lobby list: id, name, compressed rank, status, connection quality and the
	/// client flags (1 optimal client, 2 mobile client, 4 serial, 8 suspected).
	/// </summary>
	public class ClientData
	{
		public virtual bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			this.m_nId = _pDataBuf.ReadInt();
			// A name longer than 64 bytes stops the read here with false; the name keeps its old
			// value and rank, quality and flags stay unread.
			if (!_pDataBuf.ReadString(ref this.m_strName, 64))
			{
				return false;
			}
			this.m_nRankCompressed = _pDataBuf.ReadInt();
			this.m_aConnQuality = new ConnectionQuality(_pDataBuf.ReadShort());
			this.m_nClientFlags = _pDataBuf.ReadShort();
			return true;
		}

		/// <summary>
		/// Example: id 7 and name "Ann" take 4 + 7 + 4 + 2 + 2 = 19 bytes.
		/// </summary>
		public virtual void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteInt(this.m_nId);
			_pDataBuf.WriteString(this.m_strName);
			_pDataBuf.WriteInt(this.m_nRankCompressed);
			_pDataBuf.WriteShort(this.m_aConnQuality.m_nVal);
			_pDataBuf.WriteShort(this.m_nClientFlags);
		}

		public string GetName()
		{
			return this.m_strName;
		}

		public int GetNId()
		{
			return this.m_nId;
		}

		public int GetStatus()
		{
			return this.m_eStatus;
		}

		public ConnectionQuality GetConnQuality()
		{
			return this.m_aConnQuality;
		}

		public int GetNRankCompressed()
		{
			return this.m_nRankCompressed;
		}

		public bool HasOptimalClient()
		{
			return (this.m_nClientFlags & 1) != 0;
		}

		public bool HasMobileClient()
		{
			return (this.m_nClientFlags & 2) != 0;
		}

		public bool HasSerial()
		{
			return (this.m_nClientFlags & 4) != 0;
		}

		public bool HasSuspected()
		{
			return (this.m_nClientFlags & 8) != 0;
		}

		public int m_nId;

		public string m_strName = "";

		public int m_nRankCompressed;

		public int m_eStatus;

		public short m_nClientFlags;

		public ConnectionQuality m_aConnQuality = new ConnectionQuality();
	}
}
