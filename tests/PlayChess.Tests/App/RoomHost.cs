using Android.Runtime;
using ChessFrameWork.SSubFrmwrk;
using FrameWork;
using VellaZa.MonoDroid.Utils;
using Xunit;

namespace PlayChess.Tests.App
{
	/// <summary>
	/// The challenge room hosted as ChallengesActivity hosts it, but resumed without its Subscribe:
	/// every resume of the room stops there at the hidden lookup of PlayChessApp.LoadFormula
	/// (DESIGN 11), so the room's handlers, dialogs and results are reached through this host.
	/// </summary>
	[CBActivityExt(TitleResIID = Resource.String.TIT_CHALLENGES)]
	public class RoomHost : CBActivityExt
	{
		protected override void InitControls(Android.OS.Bundle _bundle)
		{
			base.InitControls(_bundle);
			InstallContentFragment(new RoomWithoutSubscribe());
		}

		/// <summary>
		/// Logs the app on to play through PlayChessApp.BeginGetLobbyManager and opens the room.
		/// </summary>
		public static RoomHost Open(AppDriver _app, string _strUID, string _strPwd)
		{
			PlayChessApp papp = PlayChessApp.Current;
			ChessLobbyManager lm = null;
			papp.BeginGetLobbyManager(new AuthenticationData(_strUID, _strPwd, "") { PlayMode = true }, ar => lm = papp.EndGetLobbyManager(ar));
			Assert.True(AppDriver.Until(() => lm != null), "no log-on");
			Platform.StartActivity(typeof(RoomHost));
			_app.Run("screen");
			return Assert.IsType<RoomHost>(_app.Top);
		}
	}

	/// <summary>
	/// ChallengesFragment whose resume leaves out Subscribe (LoadFormula) and keeps the expiry
	/// check.
	/// </summary>
	public class RoomWithoutSubscribe : ChallengesFragment
	{
		ExpiryCheck m_expiry;

		public override void OnResume()
		{
			m_expiry = new ExpiryCheck(this);
			m_expiry.StartCheckExpiry();
		}

		public override void OnPause()
		{
			m_expiry.StopCheckExpiry();
			base.OnPause();
		}
	}
}
