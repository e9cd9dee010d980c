using System.Linq;
using FrameWork;

namespace ChessFrameWork
{
	/// <summary>
	/// One annotation record. On the wire: the type as a byte, the body length as a ushort, then
	/// the body. The base keeps the body as raw bytes; subclasses that read it override that.
	/// </summary>
	public abstract class AnnoRec
	{
		protected AnnoType m_eType;
		private byte[] m_abData = new byte[0];

		protected AnnoRec(AnnoType _type)
		{
			m_eType = _type;
		}

		public AnnoType Type { get { return m_eType; } }

		public virtual bool ReadFromDataBuffer(ushort _ulAnnoLen, DataBuffer _buf)
		{
			m_abData = new byte[_ulAnnoLen];
			return _buf.ReadData(m_abData, _ulAnnoLen);
		}

		public void WriteToDataBuffer(DataBuffer _buf)
		{
			_buf.WriteByte((byte)m_eType);
			_buf.WriteUShort((ushort)CalcAnnoLen());
			_Write(_buf);
		}

		protected virtual void _Write(DataBuffer _buf)
		{
			_buf.WriteData(m_abData, m_abData.Length);
		}

		protected virtual int CalcAnnoLen()
		{
			return m_abData.Length;
		}

		public virtual AnnoRec Clone()
		{
			return (AnnoRec)MemberwiseClone();
		}

		protected AnnoRec _Clone<T>() where T : AnnoRec, new()
		{
			T t = new T();
			t.m_eType = m_eType;
			return t;
		}

		public override bool Equals(object _obj)
		{
			return _obj is AnnoRec o && o.m_eType == m_eType && o.m_abData.SequenceEqual(m_abData);
		}

		public override int GetHashCode()
		{
			return (int)m_eType;
		}
	}

	/// <summary>
	/// The time spent on a move, in ticks (milliseconds), as an int.
	/// </summary>
	public class TimeAnno : AnnoRec
	{
		public int m_nTicks;

		public TimeAnno() : base(AnnoType.AT_TIME) { }

		public override bool ReadFromDataBuffer(ushort _ulAnnoLen, DataBuffer _buf)
		{
			m_nTicks = _buf.ReadInt();
			return true;
		}

		protected override void _Write(DataBuffer _buf) { _buf.WriteInt(m_nTicks); }

		protected override int CalcAnnoLen() { return 4; }
	}

	/// <summary>
	/// Both clocks after a move, in ticks, as two ints: white, then black.
	/// </summary>
	public class ClockAnno : AnnoRec
	{
		public int m_nWhite, m_nBlack;

		public ClockAnno() : base(AnnoType.AT_CLOCK) { }

		public override bool ReadFromDataBuffer(ushort _ulAnnoLen, DataBuffer _buf)
		{
			m_nWhite = _buf.ReadInt();
			m_nBlack = _buf.ReadInt();
			return true;
		}

		protected override void _Write(DataBuffer _buf)
		{
			_buf.WriteInt(m_nWhite);
			_buf.WriteInt(m_nBlack);
		}

		protected override int CalcAnnoLen() { return 8; }
	}

	public class SymbolAnno : AnnoRec { public SymbolAnno() : base(AnnoType.AT_SYMBOL) { } }
	public class SquareListAnno : AnnoRec { public SquareListAnno() : base(AnnoType.AT_SQUARE_LIST) { } }
	public class ArrowListAnno : AnnoRec { public ArrowListAnno() : base(AnnoType.AT_ARROW_LIST) { } }
	public class FritzEvalAnnoRec : AnnoRec { public FritzEvalAnnoRec() : base(AnnoType.AT_FRITZ_EVAL) { } }
	public class TControlAnno : AnnoRec { public TControlAnno() : base(AnnoType.AT_TIME_CONTROL) { } }
}
