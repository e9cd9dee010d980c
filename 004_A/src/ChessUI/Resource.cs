#pragma warning disable 1591

namespace ChessUI
{
	/// <summary>
	/// The ids of the ChessUI library's resources. An app that uses them holds the same ids under
	/// the same names in its own Resource class, as Android merges a library's ids into the app's.
	/// </summary>
	public partial class Resource
	{
		public partial class Id
		{
			// aapt resource value: 0x7f0b002a
			public const int ID_CMD_QUICK_SEARCH = 2131427370;
		}
	}
}
