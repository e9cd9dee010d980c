namespace FrameWork
{
	/// <summary>
	/// A player's profile: user id, password, hint, e-mail and the hardware GUID.
	/// </summary>
	public class CBPlayerData
	{
		public string m_sUserId = "";

		public string m_sPassword = "";

		public string m_sPasswordHint = "";

		public string m_sEmail = "";

		public CBGuid GUID = new CBGuid();

		public string UID
		{
			get
			{
				return this.m_sUserId;
			}
			set
			{
				this.m_sUserId = value;
			}
		}

		public string PWD
		{
			get
			{
				return this.m_sPassword;
			}
			set
			{
				this.m_sPassword = value;
			}
		}

		public string PasswordHint
		{
			get
			{
				return this.m_sPasswordHint;
			}
			set
			{
				this.m_sPasswordHint = value;
			}
		}

		public virtual bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			this.m_sUserId = _pDataBuf.ReadString();
			this.m_sEmail = _pDataBuf.ReadString();
			return this.GUID.ReadFromDataBuffer(_pDataBuf);
		}

		public virtual void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteString(this.m_sUserId);
			_pDataBuf.WriteString(this.m_sEmail);
			this.GUID.WriteToDataBuffer(_pDataBuf);
		}
	}
}
