/*
 * Exception type for logon connection failures; it carries only a message.
 */
using System;


namespace FrameWork.SSubFrmwrk
{
	public class LogonCnnException : Exception
	{
		public LogonCnnException(string _strMsg) : base(_strMsg)
		{
		}
	}
}
