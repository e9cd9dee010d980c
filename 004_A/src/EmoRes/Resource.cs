namespace EmoRes
{
	/// <summary>
	/// The ids of the library's emoticon images: none ship with it.
	/// </summary>
	public partial class Resource
	{
	}
}
