/*
 * Holds three cooperating types. The activity hosts BroadCastsFragment, turns Android search
 * queries into a filter on it and lets the fragment consume back presses first. BroadCastsAdapter
 * shows the lobby's game list, filtered when a filter is active, and reloads it whenever the lobby
 * raises OnGamesChanged; OnDestroy must be called to drop that subscription. BroadcastProvider is
 * a query-only content provider: it suggests up to seven keywords, taken from the lobby's game
 * headers, that complete the last word of a search.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.Runtime;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork;
using ChessFrameWork.SSubFrmwrk;
using ChessFrameWork.UIControllers;
using FrameWork.Utilities.Diagnostics;
using System;
using System.Linq;

namespace PlayChess
{
	/// <summary>
	/// With SingleTop launch mode, a search started while this activity is on top arrives through
	/// OnNewIntent.
	/// </summary>
	[CBActivityExt(TitleResIID = Resource.String.TIT_BROADCASTS)]
	[ActivityAttribute(Label = "@string/TIT_BROADCASTS", LaunchMode = Android.Content.PM.LaunchMode.SingleTop)]
	// add intent filter to handle Android search dialog
	[IntentFilter(new[] { Intent.ActionSearch }, Categories = new[] { Intent.CategoryDefault })]
	[MetaData("android.app.searchable", Resource = "@xml/broadcastsearchable")]
	public class BroadCastsActivity : CBActivityExt
	{
		public BroadCastsActivity() : base()
		{
		}
		protected override void OnCreate(Android.OS.Bundle _bundle)
		{
			base.OnCreate(_bundle);
			if (PlayChessApp.CheckKilledInBackround(this))
				return;
			SupportActionBar.SetDisplayHomeAsUpEnabled(true);
		}
		protected override void OnNewIntent(Intent _intent)
		{
			using var timer = InOutTrace.Create(nameof(this.OnNewIntent), this);
			if (_intent.Action == Intent.ActionSearch)
			{
				// The query text is parsed into a filter and handed to the fragment found by its
				// tag.
				ChessFrameWork.BroadCastFilter filter = ChessFrameWork.BroadCastFilter.Parse(_intent.Extras.GetString(SearchManager.Query));
				BroadCastsFragment fmentBroadCasts = (BroadCastsFragment)SupportFragmentManager.FindFragmentByTag(BroadCastsFragment.TAG);
				fmentBroadCasts.SetFilter(filter);
			}
		}
		protected override void InitControls(Android.OS.Bundle _bundle)
		{
			base.InitControls(_bundle);
			// The fragment is created only on a fresh start; after recreation the fragment manager
			// restores the existing one.
			if (_bundle == null)
			{
				BroadCastsFragment fragBroadCasts = new BroadCastsFragment();
				InstallContentFragment(fragBroadCasts, BroadCastsFragment.TAG);
			}
		}
		public static void StartForResult(Android.Support.V4.App.Fragment _host, int _reqCode)
		{
			Intent i = new Intent(_host.Context, typeof(BroadCastsActivity));
			_host.StartActivityForResult(i, _reqCode);
		}
		protected override void OnBackPressed(bool _bSystemButton)
		{
			// The fragment decides first, and a true result means it has handled the back press.
			if (SupportFragmentManager.FindFragmentByTag(BroadCastsFragment.TAG).JavaCast<BroadCastsFragment>().DoGoBack(_bSystemButton)) 
				return;
			base.OnBackPressed(_bSystemButton);
		}

		protected override bool HasDrawer => true;
	}
	public class BroadCastsAdapter : BaseAdapterExt<ClientGameItem>
	{
		private readonly ChessLobbyManager m_lobby;
		private BroadCastFilter m_filter;
		private System.Collections.Generic.List<ChessFrameWork.ClientGameItem> m_games;
		private BroadCastItemView.IListener m_listener;

		public BroadCastsAdapter(ChessLobbyManager _lobby, BroadCastFilter _fltr, Context _ctx) : base(_ctx)
		{
			m_lobby = _lobby;
			// The adapter subscribes here, so OnDestroy must run to unsubscribe from the lobby.
			m_lobby.OnGamesChanged += OnLobbyGamesChanged;
			m_filter = _fltr;
			UpdateGames();
		}
		public override ClientGameItem this[int _pos]
		{
			get
			{
				// Positions past the end return an empty ClientGameItem instead of throwing;
				// GetItemId gives 0 and GetView binds an empty item for them.
				if (_pos >= m_games.Count)
					return new ClientGameItem();
				return m_games[_pos];
			}
		}

		public override int Count
		{
			get
			{
				return m_games.Count;
			}
		}

		public override long GetItemId(int _pos)
		{
			if (_pos >= m_games.Count)
				return 0;
			return m_games[_pos].Id;
		}

		public override Android.Views.View GetView(int _pos, Android.Views.View _viwReuse, Android.Views.ViewGroup _viwParent)
		{
			if (_viwReuse == null)
				_viwReuse = new BroadCastItemView(m_ctx);
			((BroadCastItemView)_viwReuse).BroadCast = (_pos < m_games.Count) ? m_games[_pos] : new ClientGameItem();
			((BroadCastItemView)_viwReuse).Position = _pos;
			((BroadCastItemView)_viwReuse).Listener = Listener;
			return _viwReuse;
		}

		public BroadCastFilter Filter { get => m_filter; set { m_filter = value; UpdateGames(); } }

		private void UpdateGames(bool _bUpdate = true)
		{
			if (m_filter != null && m_filter.IsSet)
			{
				// With an active filter, a new list of matching games is built. Otherwise m_games
				// refers to the lobby's own list object.
				m_games = new System.Collections.Generic.List<ChessFrameWork.ClientGameItem>(m_lobby.Games.Where(OneOf));
			}
			else
			{
				m_games = m_lobby.Games;
			}
			if (_bUpdate)
				NotifyDataSetChanged();
		}

		private void OnLobbyGamesChanged(ChessLobbyManager _lobby)
		{
			UpdateGames(true);
		}

		internal void OnDestroy()
		{
			m_lobby.OnGamesChanged -= OnLobbyGamesChanged;
		}

		public BroadCastItemView.IListener Listener { get => m_listener; set => m_listener = value; }

		bool OneOf(ClientGameItem r)
		{
			return m_filter.Matches(r);
		}
	}

	[ContentProvider(new[] { "vellaza.android.playchess.BroadcastProvider" })]
	[Android.Runtime.Register("playchess.BroadcastProvider")]
	[Android.Runtime.Preserve]
	public class BroadcastProvider : ContentProvider
	{
		// This is the largest number of suggestions returned.
		private const int HowMuch = 7;

		public override int Delete(Android.Net.Uri uri, string selection, string[] selectionArgs)
		{
			throw new NotSupportedException();
		}

		public override string GetType(Android.Net.Uri uri)
		{
			throw new NotSupportedException();
		}

		public override Android.Net.Uri Insert(Android.Net.Uri uri, ContentValues values)
		{
			throw new NotSupportedException();
		}

		public override bool OnCreate()
		{
			return true;
		}

		public override ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
		{
			using var timer = InOutTrace.Create("AndroidContentContentProvider.Query", uri, selectionArgs);
			// Only the first selection argument is read, and it holds the typed text.
			string inputv = selectionArgs[0];
			string pfx = null;
			string lPart = null;
			if (string.IsNullOrEmpty(inputv))
				return null;
			if (string.IsNullOrWhiteSpace(inputv))
				return null;
			// For example, "open ber" gives pfx "open " and lPart "ber", so a keyword "Berlin" is
			// returned as "open Berlin".
			string[] words = inputv.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			pfx = string.Empty;
			for (int i = 0; i < words.Length - 1; ++i)
				pfx += words[i] + ' ';
			lPart = words.LastOrDefault();
			if (string.IsNullOrEmpty(lPart))
				return null;
			ChessLobbyManager lm = ((PlayChessApp)ChessAppInst.Current).LobbyManager;
			// No suggestions are given while the lobby is missing or not connected.
			if (lm == null || !lm.IsConnected)
				return null;
			// Keywords from every game header are de-duplicated, matched by prefix ignoring case,
			// capped at HowMuch and prefixed with the earlier words.
			return new NameCursor(lm.Games.SelectMany(gi => CatalogChessDatabase.CollectKeywords(gi.GetHeader())).Distinct().Where(wrd => wrd.StartsWith(lPart, StringComparison.OrdinalIgnoreCase)).Take(HowMuch).Select(wrd => pfx + wrd));
		}

		public override int Update(Android.Net.Uri uri, ContentValues values, string selection, string[] selectionArgs)
		{
			throw new NotSupportedException();
		}
	}
}
