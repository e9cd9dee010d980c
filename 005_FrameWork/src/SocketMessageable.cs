namespace FrameWork
{
	/// <summary>
	/// Base of objects sent as one message: the type, user type and int value come from the
	/// overridable members, the payload from WriteToDataBuffer. Built from a message, it takes
	/// the int value and reads the payload through the virtual ReadFromDataBuffer.
	/// </summary>
	public class SocketMessageable : ISocketMessageable, IDataBufferSerializable
	{
		public SocketMessageable()
		{
		}

		public SocketMessageable(CSocketsMessage _rMsg)
		{
			this.IntVal = _rMsg.GetIntVal();
			this.ReadFromDataBuffer(_rMsg.GetRewindDataBuf());
		}

		protected virtual int GetUserMsgType()
		{
			return 0;
		}

		protected virtual SocketsMessageType GetSocketsMsgType()
		{
			return SocketsMessageType.USER;
		}

		protected virtual int IntVal
		{
			get
			{
				return this.m_nIntVal;
			}
			set
			{
				this.m_nIntVal = value;
			}
		}

		public virtual bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			return true;
		}

		public virtual void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
		}

		public CSocketsMessage GetSocketsMessage()
		{
			CSocketsMessage aMsg = new CSocketsMessage(this.GetSocketsMsgType());
			aMsg.SetUserType((short)this.GetUserMsgType());
			aMsg.SetIntVal(this.IntVal);
			this.WriteToDataBuffer(aMsg.GetPDataBuf());
			return aMsg;
		}

		private int m_nIntVal;
	}
}
