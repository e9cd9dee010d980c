namespace FrameWork.SSubFrmwrk
{
	/// <summary>
	/// The server refused the password.
	/// </summary>
	public class InvalidPasswordException : LogonCnnException
	{
		public InvalidPasswordException(string _strMsg) : base(_strMsg)
		{
		}
	}
}
