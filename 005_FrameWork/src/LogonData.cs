using System.Text;

namespace FrameWork
{
	/// <summary>
	/// The LOGON request: name, password, mode, compressed version code and a checksum over them.
	/// </summary>
	public class LogonData
	{
		public LogonData(string _strName, string _strPwd, int _nMode)
		{
			this.m_strName = _strName ?? "";
			this.m_strPwd = _strPwd ?? "";
			this.m_nMode = _nMode;
		}

		public VersionCode m_aVersionCode = new VersionCode();

		/// <summary>
		/// Sum of the name's and password's UTF-8 bytes and the mode.
		/// </summary>
		public void FillCheckSum()
		{
			int nSum = this.m_nMode;
			foreach (byte b in Encoding.UTF8.GetBytes(this.m_strName + this.m_strPwd))
			{
				nSum += b;
			}
			this.m_nCheckSum = nSum;
		}

		public void GetSocketsMessage(CSocketsMessage _rMsg)
		{
			_rMsg.SetSType(SocketsMessageType.LOGON);
			DataBuffer pDataBuf = _rMsg.GetPDataBuf();
			pDataBuf.WriteString(this.m_strName);
			pDataBuf.WriteString(this.m_strPwd);
			pDataBuf.WriteInt(this.m_nMode);
			ulong nVersion = this.m_aVersionCode.GetCompressed();
			pDataBuf.WriteInt((int)(nVersion >> 32));
			pDataBuf.WriteInt((int)nVersion);
			pDataBuf.WriteInt(this.m_nCheckSum);
		}

		/// <summary>
		/// Reads the request as GetSocketsMessage wrote it.
		/// </summary>
		public static LogonData FromSocketsMessage(CSocketsMessage _rMsg)
		{
			DataBuffer pDataBuf = _rMsg.GetRewindDataBuf();
			LogonData aData = new LogonData(pDataBuf.ReadString(), pDataBuf.ReadString(), pDataBuf.ReadInt());
			ulong nHigh = (uint)pDataBuf.ReadInt();
			aData.m_aVersionCode.CreateFromCompressed((nHigh << 32) | (uint)pDataBuf.ReadInt());
			aData.m_nCheckSum = pDataBuf.ReadInt();
			return aData;
		}

		public string m_strName;

		public string m_strPwd;

		public int m_nMode;

		public int m_nCheckSum;
	}
}
