/*
 * Holds a game's header fields and writes them to a DataBuffer in one fixed order, which
 * ReadFromDataBuffer must read back field for field. Elos, RoundString, the player names and
 * Tournament are built anew from the fields on each access. CBPlayer splits a stored name into
 * last and first parts.
 */
using System.Collections.Generic;
using FrameWork;

namespace ChessFrameWork
{
	/// <summary>
	/// The header of a game: players, event, date, round, ratings, result, opening code and
	/// clock.
	/// </summary>
	public class CHeader
	{
		public string White { get; set; } = "";
		public string Black { get; set; } = "";
		public string Event { get; set; } = "";
		public string Site { get; set; } = "";
		public CBDate Date { get; set; } = new CBDate();
		public byte Round { get; set; }
		public byte SubRound { get; set; }
		public int WhElo { get; set; }
		public int BlElo { get; set; }
		public GameResult Result { get; set; } = GameResult.GAME_UNFINISHED;
		public ushort ECOCode { get; set; }
		public ClockParams ClockParams { get; set; }

		public void SetDate(CBDate _date) { Date = _date; }

		/// <summary>
		/// A new dictionary on each call, so writing to it leaves WhElo and BlElo unchanged.
		/// </summary>
		public Dictionary<Side, int> Elos { get { return new Dictionary<Side, int> { { Side.WHITE, WhElo }, { Side.BLACK, BlElo } }; } }

		/// <summary>
		/// Round 3 with SubRound 2 gives "3.2"; SubRound 0 gives just "3".
		/// </summary>
		public string RoundString { get { return SubRound == 0 ? Round.ToString() : Round + "." + SubRound; } }

		public CBPlayer WhitePlayer { get { return CBPlayer.Parse(White); } }
		public CBPlayer BlackPlayer { get { return CBPlayer.Parse(Black); } }

		public CBTournament Tournament { get { return new CBTournament { Title = Event, Place = Site, Date = Date }; } }

		/// <summary>
		/// "A00" to "E99" give 1 to 500; anything else gives 0.
		/// </summary>
		public static ushort StringToECO(string _str)
		{
			// The uint casts turn a char below '0' into a large value, so one comparison rejects
			// both ends of the digit range.
			if (_str == null || _str.Length != 3 || _str[0] < 'A' || _str[0] > 'E' || (uint)(_str[1] - '0') > 9 || (uint)(_str[2] - '0') > 9)
				return 0;
			// Example: "C42" gives 2*100 + 4*10 + 2 + 1 = 243; the +1 keeps 0 for no code, and
			// "E99" gives 500.
			return (ushort)((_str[0] - 'A') * 100 + (_str[1] - '0') * 10 + _str[2] - '0' + 1);
		}

		public bool ReadFromDataBuffer(DataBuffer _buf)
		{
			White = _buf.ReadString();
			Black = _buf.ReadString();
			Event = _buf.ReadString();
			Site = _buf.ReadString();
			Date = _buf.ReadCBDate();
			Round = _buf.ReadByte();
			SubRound = _buf.ReadByte();
			// Ratings are stored as 16-bit shorts, so a value outside that range does not survive
			// writing and reading.
			WhElo = _buf.ReadShort();
			BlElo = _buf.ReadShort();
			Result = (GameResult)_buf.ReadShort();
			ECOCode = _buf.ReadUShort();
			// The flag tells whether clock parameters follow, matching what WriteToDataBuffer
			// writes.
			ClockParams = _buf.ReadBool() ? new ClockParams() : null;
			// Only the clock read can make this return false.
			return ClockParams == null || ClockParams.ReadFromDataBuffer(_buf);
		}

		public void WriteToDataBuffer(DataBuffer _buf)
		{
			_buf.WriteString(White);
			_buf.WriteString(Black);
			_buf.WriteString(Event);
			_buf.WriteString(Site);
			_buf.WriteCBDate(Date);
			_buf.WriteByte(Round);
			_buf.WriteByte(SubRound);
			_buf.WriteShort((short)WhElo);
			_buf.WriteShort((short)BlElo);
			_buf.WriteShort((short)Result);
			_buf.WriteUShort(ECOCode);
			_buf.WriteBool(ClockParams != null);
			if (ClockParams != null)
				ClockParams.WriteToDataBuffer(_buf);
		}

		public bool ReadFromCBOne(DataBuffer _buf) { return ReadFromDataBuffer(_buf); }
		public bool CReadFromDataBuffer(DataBuffer _buf) { return ReadFromDataBuffer(_buf); }
		public void CWriteToDataBuffer(DataBuffer _buf) { WriteToDataBuffer(_buf); }
	}

	public class CBPlayer
	{
		public string FirstName { get; set; }
		public string LastName { get; set; }

		/// <summary>
		/// "Last, First" or "Last First"; a single word is a last name.
		/// </summary>
		public static void ParseNameWithSpace(string _strName, out string _strFirst, out string _strLast)
		{
			_strName = (_strName ?? "").Trim();
			int i = _strName.IndexOf(',');
			if (i < 0)
				i = _strName.IndexOf(' ');
			// "Smith, John" splits at the comma into last "Smith" and first "John"; with no comma
			// the first space splits, so "Smith John" gives the same.
			_strLast = i < 0 ? _strName : _strName.Substring(0, i).Trim();
			_strFirst = i < 0 ? "" : _strName.Substring(i + 1).Trim();
		}

		internal static CBPlayer Parse(string _strName)
		{
			string first, last;
			ParseNameWithSpace(_strName, out first, out last);
			return new CBPlayer { FirstName = first, LastName = last };
		}
	}

	public class CBTournament
	{
		public string Title { get; set; }
		public string Place { get; set; }
		public CBDate Date { get; set; } = new CBDate();
		public short NRounds { get; set; }
	}
}
