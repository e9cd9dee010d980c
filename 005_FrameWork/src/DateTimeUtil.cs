using System;

namespace FrameWork
{
	public static class DateTimeUtil
	{
		/// <summary>
		/// Milliseconds since 1970-01-01 UTC.
		/// </summary>
		public static long EPOCHTime
		{
			get { return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
		}
	}
}
