using System.Text;

namespace ChessFrameWork
{
	public static class CBSpecEncodings
	{
		/// <summary>
		/// UTF-8 that throws on invalid bytes, so that callers can fall back to another encoding.
		/// </summary>
		public static readonly Encoding UTF8Exc = new UTF8Encoding(false, true);
	}
}
