// Stands in for the Android platform: the host's side of it, what the device and the tests set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.App;
using Android.Content;
using Android.OS;

namespace Android.Runtime
{
	// Set-up, in this order: DataDir (optional), AddResources for the app and each library, then
	// Start(application type) on the thread that will pump Looper.MainLooper; then StartActivity
	// and pump (Looper.MainLooper.Loop() in the device, RunUntil(condition, ms) in tests).
	// Activity starts, finishes and back presses are posted to the looper, as on Android.
	public static class Platform
	{
		// The app's data folder (shared_prefs/, files/). Default: "data" beside the app's assemblies.
		public static string DataDir { get; set; } = Path.Combine(AppContext.BaseDirectory, "data");

		// Default: the application class's namespace, lower case.
		public static string PackageName { get; set; }

		// A Resource class (e.g. typeof(PlayChess.Resource)) and its Resources folder (holding
		// values/, layout/, menu/, xml/, drawable/). The app first, then its libraries.
		public static void AddResources(Type resourceClass, string resourcesDir) => Android.Content.Res.ResTable.Add(resourceClass, resourcesDir);

		public static Application App { get; private set; }

		// Creates the application (ctor (IntPtr, JniHandleOwnership), else ()), calls OnCreate.
		// Clears the activities, toasts and dialogs of an earlier start.
		public static Application Start(Type applicationType = null)
		{
			ActivityManager.Stack.Clear();
			Toasts.Clear();
			Dialogs.Clear();
			Snackbars.Clear();
			Notifications.Clear();
			Spoken.Clear();
			OutsideRequests.Clear();
			Popup = null;
			s_services.Clear();
			s_providers.Clear();
			var type = applicationType ?? typeof(Application);
			PackageName ??= type.Namespace?.ToLowerInvariant() ?? "app";
			var flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			App = (Application) (type.GetConstructor(flags, null, new[] { typeof(IntPtr), typeof(JniHandleOwnership) }, null) is ConstructorInfo c
				? c.Invoke(new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer })
				: Activator.CreateInstance(type, true));
			// The app's content providers are made before the application's OnCreate.
			foreach (var t in type.Assembly.GetTypes())
			{
				if (t.IsAbstract || !typeof(ContentProvider).IsAssignableFrom(t) || t.GetCustomAttribute<ContentProviderAttribute>() is not ContentProviderAttribute cp)
					continue;
				var provider = (ContentProvider) Activator.CreateInstance(t, true);
				foreach (var authority in cp.Authorities)
					s_providers[authority] = provider;
				provider.OnCreate();
			}
			App.OnCreate();
			return App;
		}

		public static void StartActivity(Type activityType) => App.StartActivity(new Intent(App, activityType));

		// The back stack, bottom first.
		public static IReadOnlyList<Activity> Activities => ActivityManager.Stack.ToArray();
		public static Activity Top => ActivityManager.Top;

		// Shown toasts' texts and showing dialogs, in order, for the device to show (it clears Toasts).
		public static List<string> Toasts { get; } = new List<string>();
		public static List<Dialog> Dialogs { get; } = new List<Dialog>();

		// The back key: answers a pending outside request Canceled, else closes the popup menu,
		// else cancels the top dialog if it is cancelable, else collapses an expanded action view,
		// else goes to the top activity.
		public static void Back() => Looper.MainLooper.Post(() =>
		{
			if (OutsideRequests.Count > 0)
				Answer(null);
			else if (Popup != null)
				Popup.Dismiss();
			else if (Dialogs.Count > 0)
				Dialogs[^1].OnBackPressed();
			else if (Top?.m_menu?.m_items.FirstOrDefault(i => i.IsActionViewExpanded) is Android.Views.MenuItem item)
				item.CollapseActionView();
			else
				Top?.OnBackPressed();
		}, 0, null);

		// Shown snackbars, in order, for the device to show (it clears them, as Toasts).
		public static List<Support.Design.Widget.Snackbar> Snackbars { get; } = new List<Support.Design.Widget.Snackbar>();

		// The top activity's options menu (null until made, on the looper's turn after it resumes).
		public static Android.Views.IMenu OptionsMenu => Top?.m_menu;

		// Picks the item of this id: in the open popup menu, else the top activity's options menu
		// (expanding the item's action view when the app does not take the item), else a toolbar
		// (ActionMenuView) of its views; android.R.id.home is the action bar's up button when
		// shown. The pick is posted to the looper; false when no visible, enabled item has the id.
		public static bool SelectMenuItem(int itemId)
		{
			var popup = Popup;
			if (popup != null)
			{
				var p = popup.Menu.FindItem(itemId);
				if (p == null || !p.IsVisible || !p.IsEnabled)
					return false;
				Looper.MainLooper.Post(() => popup.PerformItemClick(itemId), 0, null);
				return true;
			}
			var top = Top;
			if (top == null)
				return false;
			if (itemId == Android.Resource.Id.Home && (top as Support.V7.App.AppCompatActivity)?.SupportActionBar.DisplayHomeAsUpEnabled == true)
			{
				Looper.MainLooper.Post(() => top.SelectMenuItem(new Android.Views.MenuItem(itemId)), 0, null);
				return true;
			}
			var item = top.m_menu?.FindItem(itemId);
			if (item != null && item.IsVisible && item.IsEnabled)
			{
				Looper.MainLooper.Post(() =>
				{
					if (!top.SelectMenuItem(item))
						item.ExpandActionView();
				}, 0, null);
				return true;
			}
			var bar = Toolbars(top.Window.DecorView).FirstOrDefault(t => t.Menu.FindItem(itemId) is Android.Views.IMenuItem i && i.IsVisible && i.IsEnabled);
			if (bar == null)
				return false;
			Looper.MainLooper.Post(() => bar.PerformItemClick(itemId), 0, null);
			return true;
		}

		// The open popup menu, if any.
		public static Android.Widget.PopupMenu Popup { get; internal set; }

		// The notifications showing, by id.
		public static SortedDictionary<int, Notification> Notifications { get; } = new SortedDictionary<int, Notification>();

		// What text-to-speech has spoken, in order.
		public static List<string> Spoken { get; } = new List<string>();

		// The device's network (ConnectivityManager); true unless a test sets it.
		public static bool NetworkConnected { get; set; } = true;

		// The app's version, as its package manager reports it.
		public static string VersionName { get; set; } = "1.0";
		public static int VersionCode { get; set; } = 1;

		internal static readonly Dictionary<Type, Service> s_services = new Dictionary<Type, Service>();
		// By authority; an address's authority comes lower case out of System.Uri.
		internal static readonly Dictionary<string, ContentProvider> s_providers = new Dictionary<string, ContentProvider>(StringComparer.OrdinalIgnoreCase);

		// The running services.
		public static IReadOnlyCollection<Service> Services => s_services.Values.ToList();

		// An intent for another app (an action and no component: camera, gallery, crop, chooser),
		// waiting for the host's answer. The activity that started it is paused meanwhile.
		public sealed class OutsideRequest
		{
			internal OutsideRequest(Intent intent, int requestCode, Activity caller, Support.V4.App.Fragment fragment)
			{
				Intent = intent;
				m_requestCode = requestCode;
				m_caller = caller;
				m_fragment = fragment;
			}

			internal readonly int m_requestCode;
			internal readonly Activity m_caller;
			internal readonly Support.V4.App.Fragment m_fragment;

			// As started: a chooser's target is its extra Intent.ExtraIntent.
			public Intent Intent { get; }
		}

		public static List<OutsideRequest> OutsideRequests { get; } = new List<OutsideRequest>();

		// Answers the oldest outside request, posted to the looper: Ok with the file (the result's
		// Data is its address; a file that the intent, or a chooser's target, names an output
		// address for (MediaStore.ExtraOutput) is copied there), or Canceled when file is null.
		// False when none is waiting.
		public static bool AnswerOutside(string file)
		{
			if (OutsideRequests.Count == 0)
				return false;
			Looper.MainLooper.Post(() => Answer(file), 0, null);
			return true;
		}

		static void Answer(string file)
		{
			if (OutsideRequests.Count == 0)
				return;
			var r = OutsideRequests[0];
			OutsideRequests.RemoveAt(0);
			Intent data = null;
			if (file != null)
			{
				var target = r.Intent.Action == Intent.ActionChooser ? (Intent) r.Intent.GetParcelableExtra(Intent.ExtraIntent) : r.Intent;
				if (target.GetParcelableExtra(Android.Provider.MediaStore.ExtraOutput) is Android.Net.Uri output)
					File.Copy(file, output.Path, true);
				data = new Intent().SetData(Android.Net.Uri.FromFile(new Java.IO.File(file)));
			}
			if (r.m_caller == null)
				return;
			if (r.m_requestCode >= 0)
				r.m_caller.DeliverResult(r.m_requestCode, r.m_fragment, file != null ? Result.Ok : Result.Canceled, data);
			if (r.m_caller == Top)
				r.m_caller.MoveTo(3);
		}

		// What a bitmap shows, for the device: a picture's size (WxH) when it was made from image
		// data, a drawable's name when it is that drawable's placeholder; else null.
		public static string PictureSize(Android.Graphics.Bitmap bitmap)
			=> bitmap == null || bitmap.m_blank || bitmap.m_resId != 0 ? null : $"{bitmap.Width}x{bitmap.Height}";

		public static string DrawableName(Android.Graphics.Bitmap bitmap)
			=> bitmap == null || bitmap.m_resId == 0 ? null : Android.Content.Res.ResTable.NameOf("drawable", bitmap.m_resId);

		static IEnumerable<Support.V7.Widget.ActionMenuView> Toolbars(Android.Views.View v)
		{
			if (v.Visibility != Android.Views.ViewStates.Visible)
				yield break;
			if (v is Support.V7.Widget.ActionMenuView bar)
				yield return bar;
			if (v is Android.Views.ViewGroup g)
				for (int i = 0; i < g.ChildCount; i++)
					foreach (var t in Toolbars(g.GetChildAt(i)))
						yield return t;
		}
	}
}

namespace Android
{
	// The platform's own resources (android.R), with their fixed values.
	public sealed class Resource
	{
		public sealed class Id
		{
			public const int Content = 0x01020002;
			public const int Edit = 0x01020003;
			public const int Home = 0x0102002c;
			public const int Icon = 0x01020006;
			public const int List = 0x0102000a;
			public const int Text1 = 0x01020014;
		}

		public sealed class Layout
		{
			public const int SimpleListItem1 = 0x01090003;
			public const int SimpleSpinnerItem = 0x01090008;
			public const int SimpleSpinnerDropDownItem = 0x01090009;
		}

		public sealed class String
		{
			public const int Cancel = 0x01040000;
			public const int No = 0x01040009;
			public const int Ok = 0x0104000a;
			public const int Yes = 0x01040013;
		}

		const string Ns = "xmlns:android='http://schemas.android.com/apk/res/android'";

		internal static string LayoutXml(int id) => id switch
		{
			Layout.SimpleListItem1 or Layout.SimpleSpinnerItem => $"<TextView {Ns} android:id='@android:id/text1' />",
			Layout.SimpleSpinnerDropDownItem => $"<CheckedTextView {Ns} android:id='@android:id/text1' />",
			_ => null,
		};
	}
}
