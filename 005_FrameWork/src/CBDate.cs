using System;

namespace FrameWork
{
	/// <summary>
	/// A date as one int: year * 512 + month * 32 + day, so dates order like their ints. A month
	/// or day of 0 means unknown.
	/// </summary>
	public class CBDate
	{
		public CBDate()
		{
		}

		public CBDate(int _nDate)
		{
			this.m_nDate = _nDate;
		}

		public CBDate(int _nYear, int _nMonth, int _nDay)
		{
			this.m_nDate = (_nYear << 9) | ((_nMonth & 15) << 5) | (_nDay & 31);
		}

		public static CBDate Today()
		{
			DateTime dtNow = DateTime.Today;
			return new CBDate(dtNow.Year, dtNow.Month, dtNow.Day);
		}

		public int GetDate()
		{
			return this.m_nDate;
		}

		public int Year
		{
			get
			{
				return this.m_nDate >> 9;
			}
		}

		public int Month
		{
			get
			{
				return (this.m_nDate >> 5) & 15;
			}
		}

		public int Day
		{
			get
			{
				return this.m_nDate & 31;
			}
		}

		/// <summary>
		/// The short date of the current culture; only the year when month or day is unknown.
		/// </summary>
		public string ToLocalizedString()
		{
			if (this.Month == 0 || this.Day == 0 || this.Year == 0)
			{
				return this.Year.ToString();
			}
			return new DateTime(this.Year, this.Month, this.Day).ToShortDateString();
		}

		public static bool operator <(CBDate _a, CBDate _b)
		{
			return _a.m_nDate < _b.m_nDate;
		}

		public static bool operator >(CBDate _a, CBDate _b)
		{
			return _a.m_nDate > _b.m_nDate;
		}

		private int m_nDate;
	}
}
