using System.Text.RegularExpressions;

namespace FrameWork
{
	/// <summary>
	/// Checks the form of an e-mail address: a local part, '@', and a domain with a dot, without
	/// spaces.
	/// </summary>
	public static class EMailValidator
	{
		private static readonly Regex s_rxAddress = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

		public static bool IsValid(string _strAddress)
		{
			return _strAddress != null && s_rxAddress.IsMatch(_strAddress);
		}
	}
}
