namespace FrameWork
{
	/// <summary>
	/// A game session in the lobby list: its id, type, title (the white player) and the black
	/// player.
	/// </summary>
	public class SessionItem : ListItem
	{
		public int Id
		{
			get
			{
				return this.m_idGame;
			}
			set
			{
				this.m_idGame = value;
			}
		}

		public override bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			this.m_idGame = _pDataBuf.ReadInt();
			this.m_eType = _pDataBuf.ReadShort();
			return _pDataBuf.ReadString(ref this.m_strTitle, 100) && _pDataBuf.ReadString(ref this.m_strBlack, 100);
		}

		public override void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteInt(this.m_idGame);
			_pDataBuf.WriteShort(this.m_eType);
			_pDataBuf.WriteString(this.m_strTitle);
			_pDataBuf.WriteString(this.m_strBlack);
		}

		public int m_idGame;

		public string m_strBlack = "";
	}
}
