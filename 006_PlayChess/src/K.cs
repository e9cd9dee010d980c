namespace PlayChess
{
	/// <summary>
	/// Shared message ids and formats.
	/// </summary>
	static class K
	{
		public const int MIN_MAX_SEC_ERROR = Resource.String.MIN_MAX_SEC_ERROR;
		public const string ELO_TEMPLATE = "{0}";
	}
}
