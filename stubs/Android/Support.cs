// Stands in for the Android support libraries: Android.Support.V7 (AppCompatActivity, ActionBar,
// ActionMenuView, SearchView), Android.Support.V4.View/Content and Android.Support.Design (Snackbar).
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace Android.Support.V7.App
{
	// The bar above an activity's content: its title and whether it shows the up button.
	public class ActionBar : Java.Lang.Object
	{
		public string Title { get; set; }
		public string Subtitle { get; set; }
		public bool DisplayHomeAsUpEnabled { get; private set; }
		public bool DisplayShowHomeEnabled { get; private set; }

		public void SetDisplayHomeAsUpEnabled(bool showHomeAsUp) => DisplayHomeAsUpEnabled = showHomeAsUp;
		public void SetDisplayShowHomeEnabled(bool showHome) => DisplayShowHomeEnabled = showHome;
	}

	public class AppCompatActivity : Support.V4.App.FragmentActivity
	{
		ActionBar m_bar;

		public ActionBar SupportActionBar => m_bar ??= new ActionBar();
	}
}

namespace Android.Support.V7.Widget
{
	// A bar of menu items (a toolbar); the host picks one with PerformItemClick.
	public class ActionMenuView : LinearLayout
	{
		Menu m_menu;
		IOnMenuItemClickListener m_listener;

		public ActionMenuView(Context context) : base(context) { }
		public ActionMenuView(Context context, IAttributeSet attrs) : base(context, attrs) { }

		public interface IOnMenuItemClickListener : IJavaObject
		{
			bool OnMenuItemClick(IMenuItem item);
		}

		public IMenu Menu => m_menu ??= new Menu();

		public void SetOnMenuItemClickListener(IOnMenuItemClickListener listener) => m_listener = listener;

		// For the host: false when no visible, enabled item has the id or no listener took it.
		public bool PerformItemClick(int itemId)
		{
			var item = Menu.FindItem(itemId);
			return item != null && item.IsVisible && item.IsEnabled && m_listener != null && m_listener.OnMenuItemClick(item);
		}
	}

	// The search box of an action bar: its text field (search_src_text), the suggestions of the
	// searchable's provider for the text (search_suggestions), asked for at each change of the
	// text as Android's SearchManager asks, and a submit button (search_go_btn). Submitting, or
	// picking a suggestion, sends the query to the searchable activity (Intent.ActionSearch).
	public class SearchView : LinearLayout
	{
		readonly EditText m_text;
		readonly ListView m_suggestions;
		readonly List<string> m_queries = new List<string>();

		public SearchView(Context context) : this(context, null) { }
		public SearchView(Context context, IAttributeSet attrs) : base(context, attrs)
		{
			m_text = new EditText(context) { Id = ResTable.IdOf("id", "search_src_text", false, true), m_textChanged = Suggest };
			var go = new ImageButton(context) { Id = ResTable.IdOf("id", "search_go_btn", false, true) };
			go.Click += (s, e) => Submit(Query);
			m_suggestions = new ListView(context) { Id = ResTable.IdOf("id", "search_suggestions", false, true) };
			m_suggestions.ItemClick += (s, e) => Submit(m_queries[e.Position]);
			AddView(m_text);
			AddView(go);
			AddView(m_suggestions);
		}

		public SearchableInfo SearchableInfo { get; private set; }
		public string Query => m_text.Text;

		public void SetSearchableInfo(SearchableInfo searchable) => SearchableInfo = searchable;

		public void SetQuery(string query, bool submit)
		{
			m_text.Text = query;
			if (submit)
				Submit(Query);
		}

		void Suggest()
		{
			var texts = new List<string>();
			m_queries.Clear();
			var cursor = SearchableInfo?.SuggestAuthority == null || Query.Length == 0 ? null
				: Context.ContentResolver.Query(Net.Uri.Parse($"content://{SearchableInfo.SuggestAuthority}/search_suggest_query"), null, SearchableInfo.SuggestSelection, new[] { Query }, null);
			while (cursor != null && cursor.MoveToNext())
			{
				texts.Add(cursor.GetString(cursor.GetColumnIndex(SearchManager.SuggestColumnText1)));
				m_queries.Add(cursor.GetString(cursor.GetColumnIndex(SearchManager.SuggestColumnIntentQuery)));
			}
			cursor?.Close();
			m_suggestions.Adapter = new ArrayAdapter<string>(Context, Android.Resource.Layout.SimpleListItem1, texts);
		}

		void Submit(string query)
		{
			if (SearchableInfo != null)
				Context.StartActivity(new Intent(Context, SearchableInfo.m_activity).SetAction(Intent.ActionSearch).PutExtra(SearchManager.Query, query));
		}
	}

	public class AppCompatTextView : TextView
	{
		public AppCompatTextView(Context context) : base(context) { }
		public AppCompatTextView(Context context, IAttributeSet attrs) : base(context, attrs) { }
	}
}

namespace Android.Support.V4.View
{
	public static class MenuItemCompat
	{
		public interface IOnActionExpandListener : IJavaObject
		{
			bool OnMenuItemActionCollapse(IMenuItem item);
			bool OnMenuItemActionExpand(IMenuItem item);
		}

		public static Android.Views.View GetActionView(IMenuItem item) => item.ActionView;

		public static IMenuItem SetOnActionExpandListener(IMenuItem item, IOnActionExpandListener listener)
		{
			((MenuItem) item).ExpandListener = listener;
			return item;
		}
	}
}

namespace Android.Support.V4.Content
{
	public static class ContextCompat
	{
		// The device grants every permission the app asks for.
		public static Permission CheckSelfPermission(Context context, string permission) => Permission.Granted;
	}
}

namespace Android.Support.Design.Widget
{
	// Shown snackbars are recorded in Platform.Snackbars, as toasts are.
	public class Snackbar : Java.Lang.Object
	{
		public const int LengthIndefinite = -2;
		public const int LengthShort = -1;
		public const int LengthLong = 0;

		readonly Android.Views.View m_view;
		Action<Android.Views.View> m_action;

		Snackbar(Android.Views.View view, string text) { m_view = view; Text = text; }

		public string Text { get; }
		public string ActionText { get; private set; }

		public static Snackbar Make(Android.Views.View view, string text, int duration) => new Snackbar(view, text);
		public static Snackbar Make(Android.Views.View view, int resId, int duration) => new Snackbar(view, view.Resources.GetString(resId));

		public Snackbar SetAction(string text, Action<Android.Views.View> listener)
		{
			ActionText = text;
			m_action = listener;
			return this;
		}

		public Snackbar SetAction(int resId, Action<Android.Views.View> listener) => SetAction(m_view.Resources.GetString(resId), listener);

		public void Show() => Platform.Snackbars.Add(this);

		// For the host: taps the action; false when there is none.
		public bool PerformAction()
		{
			if (m_action == null)
				return false;
			Platform.Snackbars.Remove(this);
			m_action(m_view);
			return true;
		}
	}
}
