/*
 * Checks that the splash activity is the launcher entry and that the started app lands on the
 * dashboard with its Play, Watch and Accounts buttons, where Play opens the logon screen that
 * refuses an empty user id.
 */
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Runtime;
using Xunit;

namespace PlayChess.Tests.App
{
	public class AppStartTests
	{
		[Fact]
		public void AppStartsOnTheDashboardAndPlayAsksForAnIdBeforeLoggingOn()
		{
			Assert.True(typeof(SplashActivity).GetCustomAttribute<ActivityAttribute>().MainLauncher);
			using (var app = new AppDriver())
			{
				// The splash screen opened the dashboard and finished.
				Assert.IsType<MainPlayChessActivity>(Platform.Activities.Single());
				string screen = app.Run("screen");
				Assert.Contains("Button \"Play\"", screen);
				Assert.Contains("Button \"Watch\"", screen);
				Assert.Contains("Button \"Accounts\"", screen);

				screen = app.Run("tap Play");
				Assert.IsType<LogonActivity>(app.Top);
				// With nothing typed, Log on keeps the logon screen on top and sets the
				// required-id error on the empty user id field.
				screen = app.Run("tap BTN_LOGON");
				Assert.IsType<LogonActivity>(app.Top);
				Assert.Contains("#TXT_UID \"\" error: " + Platform.App.GetString(Resource.String.MSG_UID_REQUIRED), screen);
			}
		}
	}
}
