using System;
using System.IO;

namespace FrameWork
{
	/// <summary>
	/// One message: type, user type, sender and receiver id and an int value, followed by the
	/// DataBuffer payload. On the wire it is one frame, little-endian: int length of what follows,
	/// short type, short user type, int sender, int receiver, int value, then the payload bytes up
	/// to the buffer's length.
	/// </summary>
	public class CSocketsMessage
	{
		public CSocketsMessage()
		{
		}

		public CSocketsMessage(SocketsMessageType _eType)
		{
			this.SetSType(_eType);
		}

		public CSocketsMessage(SocketsMessageType _eType, int _nIdSender, int _nIdReceiver) : this(_eType)
		{
			this.Address(_nIdSender, _nIdReceiver);
		}

		public short GetSType()
		{
			return this.m_nSType;
		}

		public void SetSType(SocketsMessageType _eType)
		{
			this.m_nSType = (short)_eType;
		}

		public short GetUserType()
		{
			return this.m_nUserType;
		}

		public void SetUserType(short _nUserType)
		{
			this.m_nUserType = _nUserType;
		}

		public int GetIdSender()
		{
			return this.m_nIdSender;
		}

		public void SetIdSender(int _nId)
		{
			this.m_nIdSender = _nId;
		}

		public int GetIdReceiver()
		{
			return this.m_nIdReceiver;
		}

		public void SetIdReceiver(int _nId)
		{
			this.m_nIdReceiver = _nId;
		}

		public void Address(int _nIdSender, int _nIdReceiver)
		{
			this.m_nIdSender = _nIdSender;
			this.m_nIdReceiver = _nIdReceiver;
		}

		public int GetIntVal()
		{
			return this.m_nIntVal;
		}

		public void SetIntVal(int _nVal)
		{
			this.m_nIntVal = _nVal;
		}

		public int IntVal
		{
			get
			{
				return this.m_nIntVal;
			}
		}

		/// <summary>
		/// A payload of one int.
		/// </summary>
		public void WriteSingleValue(int _nVal)
		{
			this.m_pDataBuf.Rewind();
			this.m_pDataBuf.WriteInt(_nVal);
		}

		public int ReadSingleValue()
		{
			return this.GetRewindDataBuf().ReadInt();
		}

		public DataBuffer GetPDataBuf()
		{
			return this.m_pDataBuf;
		}

		public DataBuffer GetRewindDataBuf()
		{
			this.m_pDataBuf.Rewind();
			return this.m_pDataBuf;
		}

		/// <summary>
		/// The message as one frame.
		/// </summary>
		public byte[] ToFrame()
		{
			DataBuffer aFrame = new DataBuffer();
			aFrame.WriteInt(16 + this.m_pDataBuf.GetLength());
			aFrame.WriteShort(this.m_nSType);
			aFrame.WriteShort(this.m_nUserType);
			aFrame.WriteInt(this.m_nIdSender);
			aFrame.WriteInt(this.m_nIdReceiver);
			aFrame.WriteInt(this.m_nIntVal);
			aFrame.WriteData(this.m_pDataBuf.GetPBuffer(), this.m_pDataBuf.GetLength());
			byte[] aBytes = new byte[aFrame.GetLength()];
			Array.Copy(aFrame.GetPBuffer(), aBytes, aBytes.Length);
			return aBytes;
		}

		/// <summary>
		/// Reads one frame; returns null at the end of the stream.
		/// </summary>
		public static CSocketsMessage ReadFrame(Stream _stream)
		{
			byte[] aHead = CSocketsMessage.ReadBytes(_stream, 4);
			if (aHead == null)
			{
				return null;
			}
			byte[] aBody = CSocketsMessage.ReadBytes(_stream, BitConverter.ToInt32(aHead, 0));
			if (aBody == null || aBody.Length < 16)
			{
				return null;
			}
			DataBuffer aFrame = new DataBuffer(aBody, aBody.Length);
			CSocketsMessage aMsg = new CSocketsMessage();
			aMsg.m_nSType = aFrame.ReadShort();
			aMsg.m_nUserType = aFrame.ReadShort();
			aMsg.m_nIdSender = aFrame.ReadInt();
			aMsg.m_nIdReceiver = aFrame.ReadInt();
			aMsg.m_nIntVal = aFrame.ReadInt();
			byte[] aPayload = new byte[aBody.Length - 16];
			Array.Copy(aBody, 16, aPayload, 0, aPayload.Length);
			aMsg.m_pDataBuf = new DataBuffer(aPayload, aPayload.Length);
			return aMsg;
		}

		private static byte[] ReadBytes(Stream _stream, int _nLen)
		{
			byte[] aBytes = new byte[_nLen];
			int nRead = 0;
			while (nRead < _nLen)
			{
				int n = _stream.Read(aBytes, nRead, _nLen - nRead);
				if (n <= 0)
				{
					return null;
				}
				nRead += n;
			}
			return aBytes;
		}

		private short m_nSType;

		private short m_nUserType;

		private int m_nIdSender;

		private int m_nIdReceiver;

		private int m_nIntVal;

		private DataBuffer m_pDataBuf = new DataBuffer();
	}
}
