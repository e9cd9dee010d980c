// Stands in for the Android platform: Android.App (application, activities and their back stack, dialogs).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.Content.PM
{
	public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

	public enum Permission { Denied = -1, Granted = 0 }
}

namespace Android.App
{
	public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

	public sealed class ApplicationAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public bool Debuggable { get; set; }
	}

	public sealed class ActivityAttribute : Attribute
	{
		public string Label { get; set; }
		public string Icon { get; set; }
		public string Theme { get; set; }
		public LaunchMode LaunchMode { get; set; }
		public bool MainLauncher { get; set; }
	}

	public class ActivityNotFoundException : Exception
	{
		public ActivityNotFoundException(string message) : base(message) { }
	}

	public class Application : ContextWrapper
	{
		public Application() : base((Context) null) { }
		public Application(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		// The UI looper's context.
		public static SynchronizationContext SynchronizationContext => Looper.MainLooper.SyncContext;

		public virtual void OnCreate() { }
		public virtual void OnLowMemory() { }
	}

	public class Activity : ContextWrapper
	{
		// 0 new or destroyed, 1 created, 2 started, 3 resumed.
		internal int m_state;
		internal Activity m_caller;
		internal int m_requestCode = -1;
		internal Support.V4.App.Fragment m_requestFragment;
		// Called once when the activity starts again.
		internal Action m_onStart;
		internal Result m_resultCode;
		internal Intent m_resultData;
		readonly List<Action> m_results = new List<Action>();
		Window m_window;

		public Activity() : base((Context) null) { }
		protected Activity(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

		public Intent Intent { get; set; }
		public string Title { get; set; }
		public bool IsFinishing { get; internal set; }
		public bool IsDestroyed { get; private set; }
		public Application Application => Platform.App;
		public Window Window => m_window ??= new Window(this);

		public void SetContentView(int layoutResID)
		{
			Window.Content.RemoveAllViews();
			LayoutInflater.From(this).Inflate(layoutResID, Window.Content, true);
		}

		public void SetContentView(View view)
		{
			Window.Content.RemoveAllViews();
			Window.Content.AddView(view);
		}

		public View FindViewById(int id) => Window.DecorView.FindViewById(id);
		public T FindViewById<T>(int id) where T : View => (T) FindViewById(id);

		public void SetResult(Result resultCode) => SetResult(resultCode, null);
		public void SetResult(Result resultCode, Intent data)
		{
			m_resultCode = resultCode;
			m_resultData = data;
		}

		public void Finish() => ActivityManager.Finish(this);
		public override void StartActivity(Intent intent) => StartActivityForResult(intent, -1);
		public virtual void StartActivityForResult(Intent intent, int requestCode) => ActivityManager.Start(intent, requestCode, this, null);
		public virtual void OnBackPressed() => Finish();

		protected virtual void OnCreate(Bundle savedInstanceState) { }
		protected virtual void OnStart() { }
		protected virtual void OnResume() { }
		protected virtual void OnPause() { }
		protected virtual void OnStop() { }
		protected virtual void OnDestroy() { }
		protected virtual void OnNewIntent(Intent intent) { }
		protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }

		// Fragment activities move their fragments along (fragment state = activity state + 1).
		internal virtual void DispatchFragments(int state) { }

		internal void DeliverResult(Activity from) => DeliverResult(from.m_requestCode, from.m_requestFragment, from.m_resultCode, from.m_resultData);

		internal void DeliverResult(int code, Support.V4.App.Fragment frag, Result resultCode, Intent data)
		{
			m_results.Add(() =>
			{
				if (frag == null)
					OnActivityResult(code, resultCode, data);
				else if (frag.IsAdded)
					frag.OnActivityResult(code, (int) resultCode, data);
			});
		}

		internal void NewIntent(Intent intent)
		{
			MoveTo(2);
			OnNewIntent(intent);
			MoveTo(3);
		}

		// Android's order: on the way up the activity's call comes first, then its fragments'; on
		// the way down the fragments' first. Results are delivered between OnStart and OnResume.
		internal void MoveTo(int state)
		{
			while (m_state < state && !IsDestroyed)
			{
				switch (++m_state)
				{
					case 1:
						// OnCreate always gets a null bundle in this stub, which never saves or
						// restores instance state; Android passes the saved bundle when it
						// recreates an activity.
						OnCreate(null);
						break;
					case 2:
						OnStart();
						var started = m_onStart;
						m_onStart = null;
						started?.Invoke();
						break;
					case 3:
						foreach (var deliver in m_results.ToList())
						{
							m_results.Remove(deliver);
							deliver();
						}
						OnResume();
						break;
				}
				DispatchFragments(m_state);
				if (m_state == 3 && m_menu == null)
					PostMenu();
			}
			while (m_state > state)
			{
				DispatchFragments(m_state - 1);
				switch (m_state--)
				{
					case 3:
						OnPause();
						break;
					case 2:
						OnStop();
						break;
					case 1:
						OnDestroy();
						IsDestroyed = true;
						break;
				}
			}
		}

		// The options menu: made on the looper's turn after the activity resumes, or after
		// InvalidateOptionsMenu, by OnCreateOptionsMenu then OnPrepareOptionsMenu (a fragment
		// activity adds its fragments' items after its own, as Android does).
		internal Menu m_menu;
		bool m_menuPosted;

		public MenuInflater MenuInflater => new MenuInflater(this);
		public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
		public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		public void InvalidateOptionsMenu()
		{
			m_menu = null;
			PostMenu();
		}

		void PostMenu()
		{
			if (m_menuPosted)
				return;
			m_menuPosted = true;
			Looper.MainLooper.Post(() =>
			{
				m_menuPosted = false;
				if (m_menu != null || m_state != 3 || IsFinishing)
					return;
				var menu = new Menu();
				CreateMenu(menu);
				PrepareMenu(menu);
				m_menu = menu;
			}, 0, this);
		}

		internal virtual void CreateMenu(IMenu menu) => OnCreateOptionsMenu(menu);
		internal virtual void PrepareMenu(IMenu menu) => OnPrepareOptionsMenu(menu);
		internal virtual bool SelectMenuItem(IMenuItem item) => OnOptionsItemSelected(item);

		public ComponentName ComponentName => new ComponentName(PackageName, GetType().FullName);
		public Android.Media.Stream VolumeControlStream { get; set; }
	}

	static class ActivityManager
	{
		internal static readonly List<Activity> Stack = new List<Activity>();
		internal static Activity Top => Stack.LastOrDefault();

		internal static void Start(Intent intent, int requestCode, Activity caller, Support.V4.App.Fragment fragment)
			=> Looper.MainLooper.Post(() => Launch(intent, requestCode, caller, fragment), 0, null);

		static void Launch(Intent intent, int requestCode, Activity caller, Support.V4.App.Fragment fragment)
		{
			var prev = Top;
			// An intent with an action and no component is not resolved to any app here. It is
			// only recorded in Platform.OutsideRequests, and its caller, if on top, drops to
			// started; Android would hand it to a matching app or throw ActivityNotFoundException.
			if (intent.m_component == null && intent.Action != null)
			{
				Platform.OutsideRequests.Add(new Platform.OutsideRequest(intent, requestCode, caller, fragment));
				if (caller != null && caller == prev)
					caller.MoveTo(2);
				return;
			}
			var type = intent.m_component ?? throw new ActivityNotFoundException("No Activity found to handle " + intent.Action);
			if (prev != null && prev.GetType() == type && requestCode < 0
				&& type.GetCustomAttribute<ActivityAttribute>()?.LaunchMode == LaunchMode.SingleTop)
			{
				prev.NewIntent(intent);
				return;
			}
			var act = (Activity) Activator.CreateInstance(type, true);
			act.Intent = intent;
			act.m_caller = caller;
			act.m_requestCode = requestCode;
			act.m_requestFragment = fragment;
			prev?.MoveTo(2);
			Stack.Add(act);
			act.MoveTo(1);
			// One that finishes in OnCreate is never started; Finish has posted its end.
			if (!act.IsFinishing)
				act.MoveTo(3);
			if (!act.IsFinishing)
				prev?.MoveTo(1);
		}

		internal static void Finish(Activity act)
		{
			if (act.IsFinishing)
				return;
			act.IsFinishing = true;
			Looper.MainLooper.Post(() => End(act), 0, null);
		}

		static void End(Activity act)
		{
			bool top = act == Top;
			if (top)
				act.MoveTo(2);
			Stack.Remove(act);
			if (act.m_requestCode >= 0 && Stack.Contains(act.m_caller))
				act.m_caller.DeliverResult(act);
			if (top)
				Top?.MoveTo(3);
			act.MoveTo(0);
		}
	}

	public class Dialog : Java.Lang.Object
	{
		Window m_window;
		bool m_cancelable = true;

		public Dialog(Context context) { Context = context; }

		public Context Context { get; }
		public Window Window => m_window ??= new Window(Context);
		public bool IsShowing { get; private set; }
		public event EventHandler DismissEvent;

		public void SetContentView(View view)
		{
			Window.Content.RemoveAllViews();
			Window.Content.AddView(view);
		}

		public void SetCancelable(bool flag) => m_cancelable = flag;

		public virtual void Show()
		{
			if (IsShowing)
				return;
			IsShowing = true;
			// Showing only adds the dialog to Platform.Dialogs in this stub; unlike Android, no
			// window is put on screen.
			Platform.Dialogs.Add(this);
		}

		public void Hide()
		{
			IsShowing = false;
			Platform.Dialogs.Remove(this);
		}

		public virtual void Dismiss()
		{
			if (!IsShowing)
				return;
			Hide();
			DismissEvent?.Invoke(this, EventArgs.Empty);
		}

		/// <summary>
		/// Cancel only dismisses here; Android's Dialog.Cancel also calls the dialog's cancel
		/// listener before dismissing.
		/// </summary>
		public void Cancel() => Dismiss();

		public virtual void OnBackPressed()
		{
			if (m_cancelable)
				Cancel();
		}
	}
}
