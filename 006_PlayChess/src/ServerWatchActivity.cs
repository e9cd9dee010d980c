/*
 * Opens the watch screen for a server game session and passes a follow flag from the launching
 * intent into the fragment it creates, so the same activity serves both plain watching and
 * following games.
 */
namespace PlayChess
{
	using Android.App;
	using Android.Content;
	using RR.Ap;
	using Android.Support.V4.App;
	using static RR.Ap.Res;
	using Fragment = Android.Support.V4.App.Fragment;

	[Activity]
	public class ServerWatchActivity : ServerGameActivity
	{
		public static void StartForResult(Fragment _host, int _reqCode, int _sessionID)
		{
			// The short overload always starts in plain watch mode by passing false for follow.
			StartForResult(_host, _reqCode, _sessionID, false);
		}
		const string FollowParam="FOLLOW";

		protected override ServerGameFragment CreateGameFragment(int _sessionID)
		{
			// The key is built with nameof and evaluates to
			// "PlayChess.ServerWatchFragment.param_follow", the same key StartForResult writes,
			// and a missing extra reads as false.
			var follow=Intent.GetBooleanExtra(string.Join(".", nameof(PlayChess), nameof(ServerWatchFragment), nameof(Res.f_serv_watch.param_follow)), false);
			return ServerWatchFragment.Create(_sessionID, follow);
		}
		public static void StartForResult(Fragment _host, int _reqCode, int _sessionId, bool _follow)
		{
			StartForResult<ServerWatchActivity>(_host, _reqCode, _sessionId,
					_intent => _intent.PutExtra(string.Join(".", nameof(PlayChess), nameof(ServerWatchFragment), nameof(Res.f_serv_watch.param_follow)), _follow));
		}
	}
}
