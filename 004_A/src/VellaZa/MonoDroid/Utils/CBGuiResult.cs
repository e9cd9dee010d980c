namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// Results of the framework's screens: OK and CANCEL are Android's Result.Ok and
	/// Result.Canceled; the others are results of the app's own (Result.FirstUser and after).
	/// </summary>
	public enum CBGuiResult
	{
		OK = -1,
		CANCEL = 0,
		IGNORE = 1,
		EXIT = 2,
		ERROR = 3
	}
}
