using System;
using Android.App;

namespace VellaZa.MonoDroid.Utils
{
	/// <summary>
	/// A callback of an asynchronous step that an activity started (such as a choice in a
	/// dialog), with that activity.
	/// </summary>
	public delegate void ActivityAsyncCallback( Activity _act, IAsyncResult _ar);
}
