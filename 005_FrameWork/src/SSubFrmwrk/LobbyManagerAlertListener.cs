/*
 * Logs lobby alerts as warnings; chat logging does nothing unless a subclass overrides it.
 */
namespace FrameWork.SSubFrmwrk
{
	public class LobbyManagerAlertListener
	{
		public void Alert(string strMsg)
		{
			Logger.Warn(A.WU.T(25104), string.Format(A.WU.T(25155), strMsg), new object[0]);
		}

		public virtual void LogIntoChat(string strSender, string str)
		{
		}
	}
}
