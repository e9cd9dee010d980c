using System.Text;

namespace FrameWork
{
	/// <summary>
	/// The Windows-1252 encoding, from the System.Text.Encoding.CodePages package.
	/// </summary>
	public static class Windows1252
	{
		public static readonly Encoding Instance = CodePagesEncodingProvider.Instance.GetEncoding(1252);
	}
}
