namespace FrameWork
{
	/// <summary>
	/// The bank account a money account pays out to: kind and account text.
	/// </summary>
	public class BankingConnection
	{
		public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			this.m_eType = (BankingType)_pDataBuf.ReadInt();
			return _pDataBuf.ReadString(ref this.m_strAccount, 256);
		}

		public void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteInt((int)this.m_eType);
			_pDataBuf.WriteString(this.m_strAccount);
		}

		public BankingType m_eType;

		public string m_strAccount = "";
	}
}
