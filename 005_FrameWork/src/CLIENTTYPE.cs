namespace FrameWork
{
	/// <summary>
	/// Flags of a client data change: which of its optional values follow.
	/// </summary>
	public enum CLIENTTYPE
	{
		VALUE1 = 1,
		VALUE2 = 2,
		CHANGESTATUS = 4,
		OTHER = 8
	}
}
