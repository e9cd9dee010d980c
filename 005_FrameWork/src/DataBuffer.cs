using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Text;

namespace FrameWork
{
	/// <summary>
	/// Growable byte buffer with one cursor for reading and writing. Numbers are little-endian,
	/// a bool is one byte, a string is an int byte count followed by its bytes (UTF-8 unless an
	/// encoding is passed). The length is the highest position written.
	/// </summary>
	public class DataBuffer
	{
		public DataBuffer()
		{
			this.m_pBuffer = new byte[64];
		}

		public DataBuffer(byte[] _pData, int _nLength)
		{
			this.m_pBuffer = _pData;
			this.m_nLength = _nLength;
		}

		#region Cursor

		public void Rewind()
		{
			this.m_nPos = 0;
		}

		public int GetPos()
		{
			return this.m_nPos;
		}

		public void SetPos(int _nPos)
		{
			this.m_nPos = _nPos;
		}

		public int GetLogicalPos()
		{
			return this.m_nPos;
		}

		public void SetLogicalPos(int _nPos)
		{
			this.m_nPos = _nPos;
		}

		public long GetPosition()
		{
			return this.m_nPos;
		}

		public int GetLength()
		{
			return this.m_nLength;
		}

		public void Skip(int _nBytes)
		{
			this.Take(_nBytes);
		}

		public byte[] GetPBuffer()
		{
			return this.m_pBuffer;
		}

		private int Take(int _nBytes)
		{
			if (_nBytes < 0 || this.m_nPos + _nBytes > this.m_nLength)
			{
				throw new IndexOutOfRangeException("DataBuffer: read past the end");
			}
			int nPos = this.m_nPos;
			this.m_nPos += _nBytes;
			return nPos;
		}

		private int Put(int _nBytes)
		{
			if (this.m_nPos + _nBytes > this.m_pBuffer.Length)
			{
				Array.Resize(ref this.m_pBuffer, Math.Max(this.m_pBuffer.Length * 2, this.m_nPos + _nBytes));
			}
			int nPos = this.m_nPos;
			this.m_nPos += _nBytes;
			this.m_nLength = Math.Max(this.m_nLength, this.m_nPos);
			return nPos;
		}

		#endregion

		#region Numbers

		public int ReadInt()
		{
			return BinaryPrimitives.ReadInt32LittleEndian(this.m_pBuffer.AsSpan(this.Take(4)));
		}

		public int ReadInt32()
		{
			return this.ReadInt();
		}

		public uint ReadUnsigned()
		{
			return (uint)this.ReadInt();
		}

		public void WriteInt(int _nVal)
		{
			int nPos = this.Put(4);
			BinaryPrimitives.WriteInt32LittleEndian(this.m_pBuffer.AsSpan(nPos), _nVal);
		}

		public short ReadShort()
		{
			return BinaryPrimitives.ReadInt16LittleEndian(this.m_pBuffer.AsSpan(this.Take(2)));
		}

		public short ReadInt16()
		{
			return this.ReadShort();
		}

		public ushort ReadUShort()
		{
			return (ushort)this.ReadShort();
		}

		public void WriteShort(short _nVal)
		{
			int nPos = this.Put(2);
			BinaryPrimitives.WriteInt16LittleEndian(this.m_pBuffer.AsSpan(nPos), _nVal);
		}

		public void WriteUShort(ushort _nVal)
		{
			this.WriteShort((short)_nVal);
		}

		public byte ReadByte()
		{
			return this.m_pBuffer[this.Take(1)];
		}

		public byte ReadBYTE()
		{
			return this.ReadByte();
		}

		public void WriteByte(byte _bVal)
		{
			// Put may grow the buffer, so it comes before the buffer is read.
			int nPos = this.Put(1);
			this.m_pBuffer[nPos] = _bVal;
		}

		public void WriteBYTE(byte _bVal)
		{
			this.WriteByte(_bVal);
		}

		public bool ReadBool()
		{
			return this.ReadByte() != 0;
		}

		public void WriteBool(bool _bVal)
		{
			this.WriteByte((byte)(_bVal ? 1 : 0));
		}

		public float ReadFloat()
		{
			return BitConverter.Int32BitsToSingle(this.ReadInt());
		}

		public void WriteFloat(float _fVal)
		{
			this.WriteInt(BitConverter.SingleToInt32Bits(_fVal));
		}

		public double ReadDouble()
		{
			return BinaryPrimitives.ReadDoubleLittleEndian(this.m_pBuffer.AsSpan(this.Take(8)));
		}

		public void WriteDouble(double _dVal)
		{
			int nPos = this.Put(8);
			BinaryPrimitives.WriteDoubleLittleEndian(this.m_pBuffer.AsSpan(nPos), _dVal);
		}

		public CBDate ReadCBDate()
		{
			return new CBDate(this.ReadInt());
		}

		public void WriteCBDate(CBDate _aDate)
		{
			this.WriteInt(_aDate.GetDate());
		}

		public CBTime ReadCBTime()
		{
			return new CBTime(this.ReadInt());
		}

		public void WriteCBTime(CBTime _aTime)
		{
			this.WriteInt(_aTime.GetTimeIn100th());
		}

		public void WriteSize(CBSize _aSize)
		{
			this.WriteInt(_aSize.cx);
			this.WriteInt(_aSize.cy);
		}

		#endregion

		#region Strings

		public string ReadString()
		{
			return this.ReadString(Encoding.UTF8);
		}

		public string ReadString(Encoding _enc)
		{
			return this.ReadString(this.ReadInt(), _enc);
		}

		/// <summary>
		/// Reads _nLen bytes as a string without a count before them.
		/// </summary>
		public string ReadString(int _nLen, Encoding _enc)
		{
			return _enc.GetString(this.m_pBuffer, this.Take(_nLen), _nLen);
		}

		/// <summary>
		/// Returns false, and leaves _strVal alone, when the string is longer than _nMax bytes.
		/// </summary>
		public bool ReadString(ref string _strVal, int _nMax)
		{
			return this.ReadString(ref _strVal, (ulong)_nMax);
		}

		public bool ReadString(ref string _strVal, ulong _nMax)
		{
			int nLen = this.ReadInt();
			if (nLen < 0 || (ulong)nLen > _nMax)
			{
				return false;
			}
			_strVal = this.ReadString(nLen, Encoding.UTF8);
			return true;
		}

		/// <summary>
		/// Reads _nLen bytes with _enc; bytes that _enc refuses are read again as Latin-1.
		/// </summary>
		public string ReadStringSafe(ushort _nLen, Encoding _enc)
		{
			int nPos = this.Take(_nLen);
			try
			{
				return _enc.GetString(this.m_pBuffer, nPos, _nLen);
			}
			catch (DecoderFallbackException)
			{
				return Encoding.Latin1.GetString(this.m_pBuffer, nPos, _nLen);
			}
		}

		public void WriteString(string _strVal)
		{
			this.WriteString(_strVal, Encoding.UTF8);
		}

		public void WriteString(string _strVal, Encoding _enc)
		{
			byte[] aBytes = _enc.GetBytes(_strVal ?? "");
			this.WriteInt(aBytes.Length);
			this.WriteData(aBytes, aBytes.Length);
		}

		/// <summary>
		/// Writes the bytes of the string without a count before them.
		/// </summary>
		public void WriteStringData(string _strVal, Encoding _enc)
		{
			byte[] aBytes = _enc.GetBytes(_strVal ?? "");
			this.WriteData(aBytes, aBytes.Length);
		}

		#endregion

		#region Blocks

		public bool ReadData(byte[] _pData, ulong _nLen)
		{
			return this.ReadData(_pData, (int)_nLen);
		}

		public bool ReadData(byte[] _pData, int _nLen)
		{
			if (_nLen < 0 || this.m_nPos + _nLen > this.m_nLength || _nLen > _pData.Length)
			{
				return false;
			}
			Array.Copy(this.m_pBuffer, this.Take(_nLen), _pData, 0, _nLen);
			return true;
		}

		public void WriteData(byte[] _pData, int _nLen)
		{
			int nPos = this.Put(_nLen);
			Array.Copy(_pData, 0, this.m_pBuffer, nPos, _nLen);
		}

		public byte[] ReadByteArray()
		{
			byte[] aData = new byte[this.ReadInt()];
			this.ReadData(aData, aData.Length);
			return aData;
		}

		public void WriteByteArray(byte[] _pData)
		{
			_pData = _pData ?? new byte[0];
			this.WriteInt(_pData.Length);
			this.WriteData(_pData, _pData.Length);
		}

		/// <summary>
		/// Reads a counted block into _pTarget, count included, leaving its position at the end.
		/// </summary>
		public void ReadBuffer(DataBuffer _pTarget)
		{
			int nLen = this.ReadInt();
			_pTarget.WriteInt(nLen);
			int nTarget = _pTarget.Put(nLen);
			Array.Copy(this.m_pBuffer, this.Take(nLen), _pTarget.m_pBuffer, nTarget, nLen);
		}

		/// <summary>
		/// Starts a block whose int length is written back by EndSizedWrite.
		/// </summary>
		public void BeginSizedWrite()
		{
			this.m_stackBlocks.Push(this.Put(4));
		}

		public void EndSizedWrite()
		{
			int nStart = this.m_stackBlocks.Pop();
			int nPos = this.m_nPos;
			this.m_nPos = nStart;
			this.WriteInt(nPos - nStart - 4);
			this.m_nPos = nPos;
		}

		public void BeginSizedRead()
		{
			int nLen = this.ReadInt();
			this.m_stackBlocks.Push(this.m_nPos + nLen);
		}

		/// <summary>
		/// Moves to the end of the block and returns how many of its bytes were left unread.
		/// </summary>
		public int EndSizedRead()
		{
			int nEnd = this.m_stackBlocks.Pop();
			int nLeft = nEnd - this.m_nPos;
			this.m_nPos = nEnd;
			return nLeft;
		}

		public CBSpecDataSizeSession BeginRead()
		{
			this.BeginSizedRead();
			return new CBSpecDataSizeSession(() => this.EndSizedRead());
		}

		public CBSpecDataSizeSession BeginWrite()
		{
			this.BeginSizedWrite();
			return new CBSpecDataSizeSession(this.EndSizedWrite);
		}

		#endregion

		private byte[] m_pBuffer;

		private int m_nPos;

		private int m_nLength;

		private readonly Stack<int> m_stackBlocks = new Stack<int>();
	}
}
