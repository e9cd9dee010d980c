using System.Collections.Generic;
using FrameWork;

namespace ChessFrameWork
{
	/// <summary>
	/// The annotation records of a move. On the wire: the byte length of the records as a ushort,
	/// then each record (see AnnoRec); ReadFromDataBuffer gets that length already read.
	/// </summary>
	public class CBAnnotation
	{
		private readonly List<AnnoRec> m_lstRecs = new List<AnnoRec>();

		public bool ReadFromDataBuffer(ushort _ulLen, DataBuffer _buf)
		{
			m_lstRecs.Clear();
			int nEnd = _buf.GetPos() + _ulLen;
			while (_buf.GetPos() < nEnd)
			{
				AnnoRec rec = AnnoRecFactory.Get((AnnoType)_buf.ReadByte());
				ushort len = _buf.ReadUShort();
				int nNext = _buf.GetPos() + len;
				if (rec != null && rec.ReadFromDataBuffer(len, _buf))
					m_lstRecs.Add(rec);
				_buf.SetPos(nNext);
			}
			return true;
		}

		public void WriteToDataBuffer(DataBuffer _buf)
		{
			var tmp = new DataBuffer();
			foreach (AnnoRec rec in m_lstRecs)
				rec.WriteToDataBuffer(tmp);
			_buf.WriteUShort((ushort)tmp.GetLength());
			_buf.WriteData(tmp.GetPBuffer(), tmp.GetLength());
		}

		/// <summary>
		/// Removes the records whose type (modulo 32) has its bit set in _mask.
		/// </summary>
		public void UnAnnotate(uint _mask)
		{
			m_lstRecs.RemoveAll(r => ((_mask >> ((int)r.Type & 31)) & 1) != 0);
		}

		private T Get<T>(AnnoType _type, bool _bCreate) where T : AnnoRec
		{
			var rec = (T)m_lstRecs.Find(r => r.Type == _type);
			if (rec == null && _bCreate)
				m_lstRecs.Add(rec = (T)AnnoRecFactory.Get(_type));
			return rec;
		}

		public bool HasTime() { return Get<TimeAnno>(AnnoType.AT_TIME, false) != null; }

		/// <summary>
		/// The time spent on the move in hundredths of a second (see CBTime).
		/// </summary>
		public long GetTime() { return Get<TimeAnno>(AnnoType.AT_TIME, false).m_nTicks / 10; }

		public void SetTicks(int _nTicks) { Get<TimeAnno>(AnnoType.AT_TIME, true).m_nTicks = _nTicks; }

		public void SetClock(int _nWhite, int _nBlack)
		{
			var c = Get<ClockAnno>(AnnoType.AT_CLOCK, true);
			c.m_nWhite = _nWhite;
			c.m_nBlack = _nBlack;
		}

		public bool HasPostText() { return Get<TextAnno>(AnnoType.AT_POSTTEXT, false) != null; }
		public string GetPostText() { return Get<TextAnno>(AnnoType.AT_POSTTEXT, false).Text; }
		public void AddPostText(string _str) { AddText(AnnoType.AT_POSTTEXT, _str); }
		public bool HasPreText() { return Get<TextAnno>(AnnoType.AT_PRETEXT, false) != null; }
		public string GetPreText() { return Get<TextAnno>(AnnoType.AT_PRETEXT, false).Text; }
		public void AddPreText(string _str) { AddText(AnnoType.AT_PRETEXT, _str); }

		private void AddText(AnnoType _type, string _str)
		{
			var t = Get<TextAnno>(_type, true);
			t.Text = t.Text.Length == 0 ? _str : t.Text + " " + _str;
		}
	}
}
