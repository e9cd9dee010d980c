using System.IO;

namespace A
{
	/// <summary>
	/// Reader of this part's hidden-string resource. The part ships no decoder, so it holds no text
	/// and decodes nothing: D returns the stream's remaining bytes as they are.
	/// </summary>
	internal static class RQ
	{
		internal static byte[] D( long _nKey, Stream _strm)
		{
			var ms = new MemoryStream();
			_strm.CopyTo( ms);
			return ms.ToArray();
		}
	}
}
