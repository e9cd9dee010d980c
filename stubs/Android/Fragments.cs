// Stands in for the Android platform: Android.Support.V4.App (fragments, their manager and back stack).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace Android.Support.V4.App
{
	using View = Android.Views.View;

	public class Fragment : Java.Lang.Object
	{
		// 0 none, 1 created, 2 view and activity created, 3 started, 4 resumed.
		internal int m_state;
		internal int m_containerId;
		internal bool m_added;

		public FragmentActivity Activity { get; internal set; }
		public Context Context => Activity;
		public FragmentManager FragmentManager { get; internal set; }
		public Bundle Arguments { get; set; }
		public bool RetainInstance { get; set; }
		public bool HasOptionsMenu { get; set; }
		public bool IsAdded => m_added;
		public bool IsVisible => m_added && m_state >= 3 && View != null && View.Visibility == ViewStates.Visible;
		public View View { get; internal set; }
		public string Tag { get; internal set; }
		public int Id => m_containerId;
		public Fragment TargetFragment { get; private set; }
		public int TargetRequestCode { get; private set; }

		public Resources Resources => (Activity ?? throw new InvalidOperationException($"Fragment {this} not attached to Activity")).Resources;
		public string GetString(int resId) => Resources.GetString(resId);

		public void SetTargetFragment(Fragment fragment, int requestCode)
		{
			TargetFragment = fragment;
			TargetRequestCode = requestCode;
		}

		public void StartActivity(Intent intent) => (Activity ?? throw new InvalidOperationException($"Fragment {this} not attached to Activity")).StartActivity(intent);

		// The result comes back to this fragment's OnActivityResult.
		public void StartActivityForResult(Intent intent, int requestCode)
		{
			if (Activity == null)
				throw new InvalidOperationException($"Fragment {this} not attached to Activity");
			Android.App.ActivityManager.Start(intent, requestCode, Activity, this);
		}

		public virtual void OnCreate(Bundle savedInstanceState) { }
		public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
		public virtual void OnActivityCreated(Bundle savedInstanceState) { }
		public virtual void OnStart() { }
		public virtual void OnResume() { }
		public virtual void OnPause() { }
		public virtual void OnStop() { }
		public virtual void OnDestroyView() { }
		public virtual void OnDestroy() { }
		public virtual void OnSaveInstanceState(Bundle outState) { }
		public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }

		internal virtual void PerformCreateView(ViewGroup container)
		{
			// savedInstanceState is always null here and at OnActivityCreated, and nothing in this
			// stub calls OnSaveInstanceState. Android, by contrast, saves that bundle and hands it
			// back when the fragment is recreated.
			View = OnCreateView(LayoutInflater.From(Activity), container, null);
			if (View != null && container != null)
				container.AddView(View);
			ViewCreated();
			OnActivityCreated(null);
		}

		internal virtual void ViewCreated() { }
		internal virtual void PerformStart() => OnStart();
		internal virtual void PerformStop() => OnStop();

		internal virtual void PerformDestroyView()
		{
			OnDestroyView();
			(View?.Parent as ViewGroup)?.RemoveView(View);
			View = null;
		}

		// Asked for while added, if HasOptionsMenu, after the activity's own (see Activity).
		public virtual void OnCreateOptionsMenu(IMenu menu, MenuInflater inflater) { }
		public virtual void OnPrepareOptionsMenu(IMenu menu) { }
		public virtual bool OnOptionsItemSelected(IMenuItem item) => false;

		// The device grants every permission: the result comes on the looper's next turn.
		public void RequestPermissions(string[] permissions, int requestCode)
			=> Looper.MainLooper.Post(() => OnRequestPermissionsResult(requestCode, permissions, permissions.Select(p => Android.Content.PM.Permission.Granted).ToArray()), 0, this);

		public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) { }
	}

	public class ListFragment : Fragment
	{
		IListAdapter m_adapter;

		public ListView ListView { get; private set; }

		public IListAdapter ListAdapter
		{
			get => m_adapter;
			set
			{
				m_adapter = value;
				if (ListView != null)
					ListView.Adapter = value;
			}
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			var root = new FrameLayout(Activity);
			// The default view holds only the list, in a FrameLayout. Android's ListFragment
			// default view also holds a progress indicator and an empty-text view.
			root.AddView(new ListView(Activity) { Id = Android.Resource.Id.List });
			return root;
		}

		internal override void ViewCreated()
		{
			ListView = View as ListView ?? View?.FindViewById<ListView>(Android.Resource.Id.List)
				?? throw new InvalidOperationException("Your content must have a ListView whose id attribute is 'android.R.id.list'");
			if (m_adapter != null)
				ListView.Adapter = m_adapter;
		}

		internal override void PerformDestroyView()
		{
			base.PerformDestroyView();
			ListView = null;
		}
	}

	// Its dialog is shown while the fragment is started; dismissing the dialog removes the fragment.
	public class DialogFragment : Fragment
	{
		bool m_dismissed;
		FragmentManager m_showManager;

		public Android.App.Dialog Dialog { get; private set; }
		public bool Cancelable { get; set; } = true;

		public virtual Android.App.Dialog OnCreateDialog(Bundle savedInstanceState) => new Android.App.Dialog(Activity);

		public void Show(FragmentManager manager, string tag)
		{
			m_dismissed = false;
			m_showManager = manager;
			manager.BeginTransaction().Add(this, tag).Commit();
		}

		public void Dismiss()
		{
			if (m_dismissed)
				return;
			m_dismissed = true;
			Dialog?.Dismiss();
			// Also when the showing transaction is still pending: the removal follows it.
			if (m_added || m_showManager != null)
				(FragmentManager ?? m_showManager).BeginTransaction().Remove(this).Commit();
			m_showManager = null;
		}

		public void DismissAllowingStateLoss() => Dismiss();

		internal override void PerformCreateView(ViewGroup container)
		{
			Dialog = OnCreateDialog(null);
			View = OnCreateView(LayoutInflater.From(Activity), null, null);
			if (View != null)
				Dialog.SetContentView(View);
			Dialog.SetCancelable(Cancelable);
			Dialog.DismissEvent += (s, e) => Dismiss();
			OnActivityCreated(null);
		}

		internal override void PerformStart()
		{
			OnStart();
			Dialog.Show();
		}

		internal override void PerformStop()
		{
			OnStop();
			Dialog.Hide();
		}

		internal override void PerformDestroyView()
		{
			OnDestroyView();
			var dialog = Dialog;
			Dialog = null;
			m_dismissed = true;
			dialog.Dismiss();
			View = null;
		}
	}

	public class FragmentActivity : Android.App.Activity
	{
		FragmentManager m_fm;

		public FragmentManager SupportFragmentManager => m_fm ??= new FragmentManager(this);

		internal override void DispatchFragments(int state) => SupportFragmentManager.Dispatch(state == 0 ? 0 : state + 1);

		public override void OnBackPressed()
		{
			if (!SupportFragmentManager.PopBackStackImmediate())
				base.OnBackPressed();
		}

		public void SupportInvalidateOptionsMenu() => InvalidateOptionsMenu();

		internal override void CreateMenu(IMenu menu)
		{
			base.CreateMenu(menu);
			foreach (var f in SupportFragmentManager.MenuFragments())
				f.OnCreateOptionsMenu(menu, MenuInflater);
		}

		internal override void PrepareMenu(IMenu menu)
		{
			base.PrepareMenu(menu);
			foreach (var f in SupportFragmentManager.MenuFragments())
				f.OnPrepareOptionsMenu(menu);
		}

		internal override bool SelectMenuItem(IMenuItem item)
			=> base.SelectMenuItem(item) || SupportFragmentManager.MenuFragments().Any(f => f.OnOptionsItemSelected(item));
	}

	// Commit is carried out on the looper's next turn, or sooner when the activity changes state
	// or ExecutePendingTransactions is called.
	public class FragmentManager : Java.Lang.Object
	{
		readonly FragmentActivity m_activity;
		readonly List<Fragment> m_added = new List<Fragment>();
		readonly List<List<(bool added, Fragment f)>> m_backStack = new List<List<(bool, Fragment)>>();
		readonly List<FragmentTransaction> m_pending = new List<FragmentTransaction>();
		int m_state;

		internal FragmentManager(FragmentActivity activity) { m_activity = activity; }

		public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

		public Fragment FindFragmentByTag(string tag)
			=> m_added.LastOrDefault(f => f.Tag == tag)
			?? m_backStack.SelectMany(r => r).Select(o => o.f).LastOrDefault(f => f.Tag == tag && f.m_state > 0);

		internal void Enqueue(FragmentTransaction t)
		{
			m_pending.Add(t);
			Looper.MainLooper.Post(() => ExecutePendingTransactions(), 0, this);
		}

		public bool ExecutePendingTransactions()
		{
			bool any = m_pending.Count > 0;
			while (m_pending.Count > 0)
			{
				var t = m_pending[0];
				m_pending.RemoveAt(0);
				var record = new List<(bool, Fragment)>();
				foreach (var (op, id, f, tag) in t.m_ops)
				{
					if (op == 'r')
					{
						foreach (var old in m_added.Where(g => g.m_containerId == id).ToList())
						{
							Remove(old, t.m_addToBackStack);
							record.Add((false, old));
						}
					}
					if (op == '-')
					{
						Remove(f, t.m_addToBackStack);
						record.Add((false, f));
						continue;
					}
					f.m_containerId = id;
					// A new tag silently replaces an earlier one. Android instead throws when a
					// fragment that already has a tag is added under another tag.
					f.Tag = tag ?? f.Tag;
					Add(f);
					record.Add((true, f));
				}
				if (t.m_addToBackStack)
					m_backStack.Add(record);
			}
			return any;
		}

		public bool PopBackStackImmediate()
		{
			ExecutePendingTransactions();
			if (m_backStack.Count == 0)
				return false;
			var record = m_backStack[^1];
			m_backStack.RemoveAt(m_backStack.Count - 1);
			for (int i = record.Count - 1; i >= 0; i--)
			{
				if (record[i].added)
					Remove(record[i].f, false);
				else
					Add(record[i].f);
			}
			return true;
		}

		void Add(Fragment f)
		{
			if (f.m_added)
				throw new InvalidOperationException($"Fragment already added: {f}");
			f.Activity = m_activity;
			f.FragmentManager = this;
			f.m_added = true;
			m_added.Add(f);
			MoveTo(f, m_state);
			if (f.HasOptionsMenu)
				m_activity.InvalidateOptionsMenu();
		}

		// A fragment kept for the back stack loses its view only.
		void Remove(Fragment f, bool keep)
		{
			m_added.Remove(f);
			f.m_added = false;
			if (f.HasOptionsMenu)
				m_activity.InvalidateOptionsMenu();
			MoveTo(f, keep ? 1 : 0);
			if (!keep)
			{
				f.Activity = null;
				f.FragmentManager = null;
			}
		}

		internal void Dispatch(int state)
		{
			m_state = state;
			ExecutePendingTransactions();
			foreach (var f in m_added.ToList())
				MoveTo(f, state);
		}

		void MoveTo(Fragment f, int state)
		{
			while (f.m_state < state)
			{
				switch (++f.m_state)
				{
					case 1:
						f.OnCreate(null);
						break;
					case 2:
						var container = f.m_containerId == 0 ? null : m_activity.FindViewById(f.m_containerId) as ViewGroup
							?? throw new ArgumentException($"No view found for id 0x{f.m_containerId:x} for fragment {f}");
						f.PerformCreateView(container);
						break;
					case 3:
						f.PerformStart();
						break;
					case 4:
						f.OnResume();
						break;
				}
			}
			while (f.m_state > state)
			{
				switch (f.m_state--)
				{
					case 4:
						f.OnPause();
						break;
					case 3:
						f.PerformStop();
						break;
					case 2:
						f.PerformDestroyView();
						break;
					case 1:
						f.OnDestroy();
						break;
				}
			}
		}

		// The added fragments that have an options menu, in order of adding.
		internal List<Fragment> MenuFragments() => m_added.Where(f => f.HasOptionsMenu && f.m_state > 0).ToList();
	}

	public class FragmentTransaction : Java.Lang.Object
	{
		readonly FragmentManager m_fm;
		// '+' add, 'r' replace, '-' remove.
		internal readonly List<(char op, int id, Fragment f, string tag)> m_ops = new List<(char, int, Fragment, string)>();
		internal bool m_addToBackStack;
		bool m_committed;

		internal FragmentTransaction(FragmentManager fm) { m_fm = fm; }

		FragmentTransaction Op(char op, int id, Fragment f, string tag)
		{
			m_ops.Add((op, id, f, tag));
			return this;
		}

		public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag) => Op('+', containerViewId, fragment, tag);
		public FragmentTransaction Add(Fragment fragment, string tag) => Op('+', 0, fragment, tag);
		public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag) => Op('r', containerViewId, fragment, tag);
		public FragmentTransaction Remove(Fragment fragment) => Op('-', 0, fragment, null);

		/// <summary>
		/// The name is ignored. Android keeps it on the back stack entry, so that entry can be
		/// found or popped by name.
		/// </summary>
		public FragmentTransaction AddToBackStack(string name)
		{
			m_addToBackStack = true;
			return this;
		}

		public int Commit()
		{
			if (m_committed)
				throw new InvalidOperationException("commit already called");
			m_committed = true;
			m_fm.Enqueue(this);
			// This always returns -1. Android returns the back stack entry's identifier when
			// AddToBackStack was called, and a negative number only otherwise.
			return -1;
		}
	}
}
