using System;
using System.IO;
using Android.App;
using Android.OS;
using Android.Runtime;
using Device;

namespace PlayChess.Tests.App
{
	/// <summary>
	/// The app started in-process as the device starts it, with a data folder of its own, driven
	/// with the device's commands. Dispose leaves the lobby as the dashboard does.
	/// </summary>
	public sealed class AppDriver : IDisposable
	{
		public const int WAIT_MS = 10000;

		public readonly AndroidDevice Device;
		public readonly string DataDir = Path.Combine(Path.GetTempPath(), "playchess-" + Guid.NewGuid().ToString("N"));

		public AppDriver()
		{
			Device = AndroidDevice.Start(DataDir);
		}

		/// <summary>
		/// Runs a device command and returns the screen it leaves.
		/// </summary>
		public string Run(string _strCommand) => Device.Run(_strCommand);

		public Activity Top => Platform.Top;

		/// <summary>
		/// Taps the dashboard's action, fills the logon form and taps Log on; returns that screen.
		/// </summary>
		public string LogOn(string _strAction, string _strUID, string _strPwd)
		{
			Run("tap " + _strAction);
			Run("type TXT_UID " + _strUID);
			Run("type TXT_PWD " + _strPwd);
			return Run("tap BTN_LOGON");
		}

		/// <summary>
		/// Runs the command and waits until the toast shows, during the command or after it.
		/// </summary>
		public bool Toast(string _strCommand, string _strToast)
		{
			return Run(_strCommand).Contains("toast: " + _strToast) || Until(() => Platform.Toasts.Contains(_strToast));
		}

		/// <summary>
		/// Runs the UI looper until the condition holds or the time is up.
		/// </summary>
		public static bool Until(Func<bool> _done, int _nMs = WAIT_MS) => Looper.MainLooper.RunUntil(_done, _nMs);

		public void Dispose()
		{
			PlayChessApp.Current?.OnDoneWithLobby();
			Looper.MainLooper.RunUntilQuiet(100, 2000);
			Directory.Delete(DataDir, true);
		}
	}
}
