using System;
using Android.Support.V4.App;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// Keeps the screen of a game on while its fragment is resumed. The stand-in device's screen
	/// never sleeps, so there is no lock to take.
	/// </summary>
	public class GameWakeLock : IDisposable
	{
		public GameWakeLock( Fragment _host)
		{
		}

		public void OnResume()
		{
		}

		public void OnPause()
		{
		}

		public void Dispose()
		{
		}
	}
}
