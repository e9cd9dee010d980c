/*
 * Carries one chat line as a message of type CHAT, the type it reports through GetSocketsMsgType.
 * The payload is the text, four ints (sender, receiver, channel, receiver total), three bools and
 * the sender name; ReadFromDataBuffer and WriteToDataBuffer must keep that order in step.
 */
namespace FrameWork
{
	/// <summary>
	/// A chat line: text, sender, receiver, channel (the game id) and where it goes (to a
	/// session, to its observers).
	/// </summary>
	public class CBChatStreamData : SocketMessageable
	{
		/// <summary>
		/// Channel, receiver total and the three flags keep their defaults of 0 and false.
		/// </summary>
		public CBChatStreamData(string _strMsg, int _idSender, int _idReceiver)
		{
			this.MSG = _strMsg;
			this.IdSender = _idSender;
			this.IdReceiver = _idReceiver;
		}

		public CBChatStreamData(CSocketsMessage _rMsg) : base(_rMsg)
		{
		}

		protected override SocketsMessageType GetSocketsMsgType()
		{
			return SocketsMessageType.CHAT;
		}

		public string MSG { get; set; }

		public int IdSender { get; set; }

		public int IdReceiver { get; set; }

		public int IdChannel { get; set; }

		public int NTotalReceivers { get; set; }

		public bool ToSession { get; set; }

		public bool ToObservers { get; set; }

		public bool IsAutomatic { get; set; }

		public string SenderName { get; set; } = "";

		public override bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			this.MSG = _pDataBuf.ReadString();
			this.IdSender = _pDataBuf.ReadInt();
			this.IdReceiver = _pDataBuf.ReadInt();
			this.IdChannel = _pDataBuf.ReadInt();
			this.NTotalReceivers = _pDataBuf.ReadInt();
			this.ToSession = _pDataBuf.ReadBool();
			this.ToObservers = _pDataBuf.ReadBool();
			this.IsAutomatic = _pDataBuf.ReadBool();
			this.SenderName = _pDataBuf.ReadString();
			return true;
		}

		/// <summary>
		/// A null MSG is written as an empty string. Example: MSG "hi" with an empty sender name
		/// takes 6 + 16 + 3 + 4 = 29 bytes.
		/// </summary>
		public override void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteString(this.MSG);
			_pDataBuf.WriteInt(this.IdSender);
			_pDataBuf.WriteInt(this.IdReceiver);
			_pDataBuf.WriteInt(this.IdChannel);
			_pDataBuf.WriteInt(this.NTotalReceivers);
			_pDataBuf.WriteBool(this.ToSession);
			_pDataBuf.WriteBool(this.ToObservers);
			_pDataBuf.WriteBool(this.IsAutomatic);
			_pDataBuf.WriteString(this.SenderName);
		}
	}
}
