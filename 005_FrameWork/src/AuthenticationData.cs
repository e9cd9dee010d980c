/*
 * Holds the logon record and turns it into bytes: WriteToDataBuffer lays out four UTF-8 strings,
 * the mode int, the play flag and the 16-byte GUID, and ReadFromDataBuffer must take them back in
 * that same order. GetSocketsMessage wraps the write in a new message of the caller's type.
 */
namespace FrameWork
{
	/// <summary>
	/// What a user logs on with: user id, password, hint, nickname, logon mode and whether the
	/// session plays (true) or only watches.
	/// </summary>
	public class AuthenticationData : IDataBufferSerializable
	{
		public AuthenticationData()
		{
		}

		/// <summary>
		/// Nickname stays empty and GUID zero until they are set.
		/// </summary>
		public AuthenticationData(string _strUID, string _strPWD, string _strHint)
		{
			this.UID = _strUID;
			this.PWD = _strPWD;
			this.Hint = _strHint;
		}

		public string UID { get; set; } = "";

		public string PWD { get; set; } = "";

		public string Hint { get; set; } = "";

		public string Nickname { get; set; } = "";

		public int m_nMode;

		public bool PlayMode { get; set; }

		public CBGuid GUID { get; set; } = new CBGuid();

		public CSocketsMessage GetSocketsMessage(SocketsMessageType _eType)
		{
			CSocketsMessage aMsg = new CSocketsMessage(_eType);
			this.WriteToDataBuffer(aMsg.GetPDataBuf());
			return aMsg;
		}

		/// <summary>
		/// Only the GUID's result is returned; a string or number running past the buffer end
		/// throws instead of returning false.
		/// </summary>
		public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			this.UID = _pDataBuf.ReadString();
			this.PWD = _pDataBuf.ReadString();
			this.Hint = _pDataBuf.ReadString();
			this.Nickname = _pDataBuf.ReadString();
			this.m_nMode = _pDataBuf.ReadInt();
			this.PlayMode = _pDataBuf.ReadBool();
			return this.GUID.ReadFromDataBuffer(_pDataBuf);
		}

		public void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteString(this.UID);
			_pDataBuf.WriteString(this.PWD);
			_pDataBuf.WriteString(this.Hint);
			_pDataBuf.WriteString(this.Nickname);
			_pDataBuf.WriteInt(this.m_nMode);
			_pDataBuf.WriteBool(this.PlayMode);
			this.GUID.WriteToDataBuffer(_pDataBuf);
		}
	}
}
