using System;

namespace FrameWork
{
	/// <summary>
	/// A nation by its CBNCode.
	/// </summary>
	public class CBNation
	{
		public CBNation()
		{
		}

		public CBNation(int _nCode)
		{
			this.m_eCode = (CBNCode)_nCode;
		}

		/// <summary>
		/// The code of a three-letter IOC country code, CBN_NONE when there is none.
		/// </summary>
		public static CBNCode ParseIOC(string _strIOC)
		{
			CBNCode eCode;
			return Enum.TryParse("CBN_" + (_strIOC ?? "").ToUpperInvariant(), out eCode) ? eCode : CBNCode.CBN_NONE;
		}

		public CBNCode m_eCode;
	}
}
