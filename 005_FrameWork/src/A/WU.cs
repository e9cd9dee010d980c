namespace A
{
	/// <summary>
	/// Lookup of this part's hidden strings. The part ships no table, so it holds no text and
	/// decodes nothing.
	/// </summary>
	internal static class WU
	{
		public static string T(int _nId)
		{
			return string.Empty;
		}
	}
}
