/*
 * Shows the lobby's open challenges and lets the player post new ones, pick a quick clock preset,
 * edit the matching formula or watch a server game. A nested adapter mirrors the lobby's challenge
 * list and rebuilds whenever the lobby raises its change event. Every posting path (the
 * new-challenge button, the edit screen and the clock presets) ends in Challenge, which saves the
 * item, sends it and starts one match count. OnResume subscribes to game-start events and OnPause
 * unsubscribes, so the play screen opens only while the fragment is live. Results from the child
 * screens and the clock dialog come back through OnActivityResult, keyed by the REQUEST_
 * constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using ChessFrameWork;
using ChessFrameWork.SSubFrmwrk;
using ChessFrameWork.UIControllers;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using A;

namespace PlayChess
{
	[CBFragmentExt(ContentViewIId = Resource.Layout.ChallengesPanel)]
	public class ChallengesFragment : CBFragmentExt, ChallengeItemView.IListener
	{
		/// <summary>
		/// Adapter over a local snapshot of the lobby's challenges. It stays subscribed to the
		/// lobby's change event until Detach is called.
		/// </summary>
		private sealed class ChallengeListAdapter : BaseAdapterExt<ChallengeItem>
		{
			private readonly List<ChallengeItem> m_items = new List<ChallengeItem>();
			private readonly ChessLobbyManager m_lobby;
			private readonly ChallengeItemView.IListener m_listener;
			/// <summary>
			/// The list is filled before the handler is attached, so the first layout already has
			/// rows. The adapter then stays registered with the lobby until Detach runs.
			/// </summary>
			public ChallengeListAdapter(Context _ctx, ChessLobbyManager _lobby, ChallengeItemView.IListener _listener) : base(_ctx)
			{
				m_lobby = _lobby;
				FillItems(_lobby.Challenges);
				m_lobby.OnChallengesChanged += HandleChallengesChanged;
				m_listener = _listener;
			}
			/// <summary>
			/// Runs on every lobby change. It rebuilds the snapshot and redraws the whole list.
			/// </summary>
			private void HandleChallengesChanged(ChessLobbyManager _lobby)
			{
				FillItems(_lobby.Challenges);
				NotifyDataSetChanged();
			}
			private void FillItems(List<ChallengeItem> _challenges)
			{
				m_items.Clear();
				// Challenges are grouped in three passes by the ChallengeItemView filters, so list order follows
				// filter order and not server order; a challenge matching more than one filter
				// appears more than once.
				m_items.AddRange(_challenges.Where(ChallengeItemView.IsIncoming));
				m_items.AddRange(_challenges.Where(ChallengeItemView.IsOutgoing));
				m_items.AddRange(_challenges.Where(ChallengeItemView.IsColorRefused));
			}
			/// <summary>
			/// A position past the end yields a blank ChallengeItem instead of throwing.
			/// </summary>
			public override ChallengeItem this[int _pos]
			{
				get
				{
					if (_pos >= m_items.Count)
					{
						return new ChallengeItem();
					}
					return m_items[_pos];
				}
			}
			public override int Count
			{
				get
				{
					return m_items.Count;
				}
			}
			/// <summary>
			/// Uses the challenger id as the row id. A position past the end gives 0.
			/// </summary>
			public override Int64 GetItemId(int _pos)
			{
				if (m_items.Count <= _pos)
				{
					return 0L;
				}
				return m_items[_pos].ChallengerId;
			}
			public override View GetView(int _pos, View _viwReuse, ViewGroup _viwParent)
			{
				if (_viwReuse == null)
				{
					// Only one view type exists, so any recycled view is a ChallengeItemView and the casts below
					// hold.
					_viwReuse = new ChallengeItemView(m_ctx);
				}
				ChallengeItem challengeItem = this[_pos];
				((ChallengeItemView)_viwReuse).Item = challengeItem;
				((ChallengeItemView)_viwReuse).Listener = m_listener;
				return _viwReuse;
			}
			/// <summary>
			/// Must run before the view is dropped. Otherwise the lobby's event still holds this
			/// adapter and keeps redrawing a list that is gone.
			/// </summary>
			internal void Detach()
			{
				m_lobby.OnChallengesChanged -= HandleChallengesChanged;
			}
		}
		/// <summary>
		/// Started in OnResume and stopped in OnPause.
		/// </summary>
		private readonly ExpiryCheck m_expiryCheck;
#pragma warning disable CS0649
		[View(Android.Resource.Id.List)]
		private ListView m_listView;
		[View(Resource.Id.bottom_toolbar)]
		private Android.Support.V7.Widget.ActionMenuView m_bottomToolbar;
#pragma warning restore CS0649
		private const string LAST_CHALLENGE = "LAST_CHLNG";
		/// <summary>
		/// Set while a match count is in flight, so repeated challenges start no second count.
		/// </summary>
		private bool m_waitingForMatches;
		/// <summary>
		/// Guards against opening the play screen twice for one game. It is cleared when the play
		/// screen returns.
		/// </summary>
		private bool m_gameStarted;
		private const int REQUEST_CHALLENGE_EDIT = 1;
		private const int REQUEST_FORMULA = 2;
		private const int REQUEST_WATCH = 3;
		private const int REQUEST_PLAY = 4;
		private const int REQUEST_CLOCK_CHOICE = 5;
		public ChallengesFragment() : base()
		{
			m_expiryCheck = new ExpiryCheck(this);
		}
		/// <summary>
		/// Preset clocks offered by the rapid, blitz and bullet buttons. The chosen one is posted
		/// as a rated challenge.
		/// </summary>
		private static readonly ClockParams[] s_rapidClocks = new ClockParams[] {
			new ClockParams(16,  0, 0),
			new ClockParams(15,  5, 0),
			new ClockParams(20,  0, 0),
			new ClockParams(30,  0, 0),
		};
		private static readonly ClockParams[] s_blitzClocks = new ClockParams[] {
			new ClockParams(3,  0, 0),
			new ClockParams(4,  0, 0),
			new ClockParams(5,  0, 0),
			new ClockParams(3,  2, 0),
			new ClockParams(4,  1, 0),
		};
		private static readonly ClockParams[] s_bulletClocks = new ClockParams[] {
			new ClockParams(1,  0, 0),
			new ClockParams(2,  0, 0),
			new ClockParams(1,  1, 0),
			new ClockParams(2,  1, 0),
			new ClockParams(0,  1, 0),
		};

		/// <summary>
		/// Fallback used by LoadLastChallenge when nothing is stored under "ChlngCstm".
		/// </summary>
		private static ChallengeItem CreateDefaultChallenge()
		{
			return new ChallengeItem
			{
				ClockParams = new ClockParams(5, 5, 0),
				Rated = true,
			};
		}
		[Handler(Resource.Id.but_newChlng)]
		private void OnNewChallenge()
		{
			ChallengeItem itm = LoadLastChallenge();
			Challenge(itm);
		}
		/// <summary>
		/// Returns the challenge last saved by Challenge, or the default when none is stored.
		/// </summary>
		private ChallengeItem LoadLastChallenge()
		{
			ChallengeItem itm = CreateDefaultChallenge();
			itm = ConfigUtil.GetCfgObj(Context, "ChlngCstm", itm);
			return itm;
		}

		public override void OnCreate(Bundle _bundle)
		{
			base.OnCreate(_bundle);
		}
		/// <summary>
		/// The adapter is built with this fragment as listener, so taps on rows reach OnSelected.
		/// </summary>
		protected override void LoadData()
		{
			ChessLobbyManager lm = ((PlayChessApp)ChessAppInst.Current).LobbyManager;
			m_listView.Adapter = new ChallengeListAdapter(Context, lm, this);
			lm.SessionManager.RefireIfPending();
		}
		[Handler(Resource.Id.but_formula)]
		private void OnEditFormula()
		{
			ChessLobbyManager lm = ((PlayChessApp)ChessAppInst.Current).LobbyManager;
			// The editor works on the clone. The lobby's formula changes only when REQUEST_FORMULA
			// returns Ok and EnactFormula is called.
			ChallengeFormula fla = lm.HumanFormula.Clone();
			ChessCBPlayerData cbd = lm.GetChessLocalPlayerItem().GetChessCBPlayerData();
			FormulaActivity.StartForResult(this, REQUEST_FORMULA, fla, cbd.m_aEloRating);
		}
		[Handler(Resource.Id.but_followServer)]
		private void OnFollowServer()
		{
			PlayChessApp app = (PlayChessApp)ChessAppInst.Current;
			ProgressDialogFragment pdl = null;
			FollowedGameHandler fgh = null;

			pdl = ProgressDialogFragment.Show(this, Resource.String.progressWait);

			// One-shot handler that removes itself on the first followed-game event. A second
			// button press therefore adds its own handler, and no handler stays registered. The
			// progress dialog is passed on to DoLoadGame.
			fgh = (ChessLobbyManager lmg, ClientGameItem game) =>
			{
				lmg.OnFollowedGame -= fgh;
				WatchActions.DoLoadGame(this, game, OnWatchGameLoaded, pdl);
			};
			ChessLobbyManager lm = app.LobbyManager;

			lm.OnFollowedGame += fgh; // unregister handler when invoked
			lm.ViewBestGame(); // fires event
		}
		private void OnWatchGameLoaded(LWSessionManager _mgr, ILWGameSession _sess)
		{
			ServerWatchActivity.StartForResult(this, REQUEST_WATCH, _sess.IdGame, true);
		}
		/// <summary>
		/// Does nothing if the app was killed in the background. Any non-Ok result is dropped,
		/// except that REQUEST_PLAY always clears the game-started guard.
		/// </summary>
		public override void OnActivityResult(int _requestCode, int _resultCode, Intent _data)
		{
			if (PlayChessApp.CheckKilledInBackround(this))
			{
				return;
			}
			if (_resultCode != (int)Result.Ok)
			{
				// A play screen left with back returns Canceled; the guard is cleared all the same.
				if (_requestCode == REQUEST_PLAY)
				{
					ResetGameStarted();
				}
				return;
			}
			PlayChessApp papp = (PlayChessApp)ChessAppInst.Current;
			ChessLobbyManager lm = papp.LobbyManager;

			switch (_requestCode)
			{
				case REQUEST_FORMULA:
					// The new formula is applied to the lobby and also saved, so Subscribe picks
					// it up on the next resume.
					ChallengeFormula frm = VellaZa.MonoDroid.Utils.CBEditorActivity<FormulaContainer, FormulaFragment, VellaZa.MonoDroid.Utils.TDataBufferMarchaller<FormulaContainer>>.GetData(_data).Formula;
					papp.LobbyManager.EnactFormula(frm);
					papp.SaveFormula(frm);
					break;
				case REQUEST_CHALLENGE_EDIT:
					ChallengeItem itm = VellaZa.MonoDroid.Utils.CBEditorActivity<ChallengeItem, ChallengeEditFragment, VellaZa.MonoDroid.Utils.TDataBufferMarchaller<ChallengeItem>>.GetData(_data);
					Challenge(itm);
					break;
				case REQUEST_PLAY:
					ResetGameStarted();
					ServerGameActivity.CleanUpSession();
					break;
				case REQUEST_WATCH:
					StopFollow(lm);
					ServerGameActivity.CleanUpSession();
					break;
				// Comes from ClockChoiceDialogFragment, which calls this method directly with Ok.
				// A preset is always posted as rated.
				case REQUEST_CLOCK_CHOICE:
					ClockParams cps = ClockChoiceDialogFragment.GetResult(_data);
					Challenge(cps, true);
					break;
				default:
					base.OnActivityResult(_requestCode, _resultCode, _data);
					break;
			}
		}
		private static void StopFollow(ChessLobbyManager _lobby)
		{
			_lobby.StopFollow();
		}
		[Handler(Resource.Id.but_rapid)]
		private void OnRapid()
		{
			ClockChoice(s_rapidClocks);
		}

		[Handler(Resource.Id.but_blitz)]
		private void OnBlitz()
		{
			ClockChoice(s_blitzClocks);
		}

		[Handler(Resource.Id.but_bullet)]
		private void OnBullet()
		{
			ClockChoice(s_bulletClocks);
		}
		/// <summary>
		/// The dialog targets this fragment with REQUEST_CLOCK_CHOICE, so its choice comes back
		/// through OnActivityResult.
		/// </summary>
		private void ClockChoice(ClockParams[] _clocks)
		{
			Android.Support.V4.App.DialogFragment frg = ClockChoiceDialogFragment.Create(_clocks);
			frg.SetTargetFragment(this, ChallengesFragment.REQUEST_CLOCK_CHOICE);
			frg.Show(FragmentManager, "Challenge");
		}
		public override void OnCreateOptionsMenu(IMenu _menu, MenuInflater _infl)
		{
			if (PlayChessApp.CheckKilledInBackround(this))
			{
				return;
			}
			_infl.Inflate(Resource.Menu.fallMenuStart, _menu);

			// The bottom toolbar is optional in the layout. Its menu is cleared before inflating,
			// so repeated menu creation does not stack duplicate items.
			if (m_bottomToolbar != null)
			{
				m_bottomToolbar.Menu.Clear();
				_infl.Inflate(Resource.Menu.fallFooterMenu, m_bottomToolbar.Menu);
				m_bottomToolbar.SetOnMenuItemClickListener(this.GetTBMenuItemClickListener());
			}
		}
		public override void OnPrepareOptionsMenu(IMenu _menu)
		{
			if (PlayChessApp.CheckKilledInBackround(this))
			{
				return;
			}
			ChessLobbyManager lm = ((PlayChessApp)ChessAppInst.Current).LobbyManager;
			// Reset is enabled only while the formula differs from the default.
			_menu.FindItem(Resource.Id.formulaReset).SetEnabled(!lm.HumanFormula.IsDefault);
			base.OnPrepareOptionsMenu(_menu);
		}
		/// <summary>
		/// Items the base does not handle fall through to the shared FallToDash menu listener.
		/// </summary>
		public override bool OnOptionsItemSelected(IMenuItem _itm)
		{
			if (!base.OnOptionsItemSelected(_itm))
			{
				return new VellaZa.MonoDroid.Utils.FallToDash.MenuListener(Activity).OnMenuItemClick(_itm);
			}
			return true;
		}
		[Handler(Resource.Id.formulaReset)]
		private void OnResetFormula()
		{
			PlayChessApp app = (PlayChessApp)ChessAppInst.Current;
			app.LobbyManager.HumanFormula = new ChallengeFormula();
			// Saved, so Subscribe does not reload the old formula on the next resume.
			app.SaveFormula(app.LobbyManager.HumanFormula);
		}
		private void OnClockChosen(ClockParams[] _clocks, object _sender, DialogClickEventArgs _args)
		{
			int i = _args.Which;

			ClockParams cps = _clocks[i];
			Challenge(cps, true);
		}
		[Handler(Resource.Id.but_challenge)]
		private void OnEditChallenge()
		{
			ChallengeItem itm = LoadLastChallenge();
			ChallengeEditActivity.StartActivityForResult(this, REQUEST_CHALLENGE_EDIT, itm);
		}
		/// <summary>
		/// Every posting path ends here. WithClock is set before saving, so the stored challenge
		/// that LoadLastChallenge reads back carries it. The challenge is then stamped as outgoing
		/// from the local player. OnSelected relies on that ChallengerId to ignore taps on one's
		/// own challenges.
		/// </summary>
		private void Challenge(ChallengeItem _itm)
		{
			ChessLobbyManager lm = ((PlayChessApp)ChessAppInst.Current).LobbyManager;

			_itm.WithClock = true;
			ConfigUtil.SetCfgObj(Context, "ChlngCstm", _itm);

			_itm.ChallengerId = lm.IdMe;
			_itm.eType = CHListItemType.OutgoingChall;
			_itm.ToBeChallengedId = 1;

			// The count is started before the challenge is sent.
			StartWaitForMatches(lm);
			lm.SendNewChallenge(_itm);
		}
		/// <summary>
		/// If a count is already pending, the new challenge is still sent by the caller, but no
		/// extra count starts.
		/// </summary>
		private void StartWaitForMatches(ChessLobbyManager _lobby)
		{
			if (m_waitingForMatches)
			{
				return;
			}
			m_waitingForMatches = true;
			_lobby.BeginWaitForSeeksMatchNumber(OnMatchesCounted, null);
		}
		private void OnMatchesCounted(IAsyncResult _result)
		{
			// A detached fragment shows no toast, but clears the flag so later challenges start a
			// new count.
			if (!this.IsAdded)
			{
				m_waitingForMatches = false;
				return;
			}
			else
			{
				m_waitingForMatches = false;
			}
			ChessLobbyManager lm = ((PlayChessApp)ChessAppInst.Current).LobbyManager;

			// Example: with a count of 3, GetQuantityString picks the plural form and fills it
			// with 3.
			int count = lm.EndWaitForSeeksMatchNumber(_result);

			string s = this.Context.Resources.GetQuantityString(Resource.Plurals.challengesServed, count, count);
			Toast.MakeText(this.Context, s, ToastLength.Short).Show();
		}
		/// <summary>
		/// Wraps a bare clock in a new challenge. All other fields keep their ChallengeItem
		/// defaults.
		/// </summary>
		private void Challenge(ClockParams _clock, bool _rated)
		{
			ChallengeItem itm = new ChallengeItem
			{
				ClockParams = _clock,
				Rated = _rated,
			};
			Challenge(itm);
		}
		/// <summary>
		/// A game that starts while the fragment is hidden is closed at once. While visible, only
		/// the first start opens the play screen, until ResetGameStarted clears the flag.
		/// </summary>
		private void OnGameStarted(LWSessionManager _mgr, ILWGameSession _sess)
		{
			if (!this.IsVisible)
			{
				_sess.Close();
			}
			else
			{
				if (m_gameStarted)
				{
					return;
				}
				m_gameStarted = true;
				ServerPlayActivity.StartForResult(this, REQUEST_PLAY, _sess.IdGame);
			}
		}
		private void ResetGameStarted()
		{
			m_gameStarted = false;
		}
		public override void OnResume()
		{
			base.OnResume();
			if (PlayChessApp.CheckKilledInBackround(this))
			{
				return;
			}
			Subscribe();
			m_expiryCheck.StartCheckExpiry();
		}
		/// <summary>
		/// Reloads the saved formula into the lobby on each resume, then attaches the game-start
		/// handler that Unsubscribe removes in OnPause.
		/// </summary>
		private void Subscribe()
		{
			PlayChessApp app = (PlayChessApp)ChessAppInst.Current;
			ChessLobbyManager lm = app.LobbyManager;
			lm.HumanFormula = app.LoadFormula();
			lm.SessionManager.OnGameStarted += OnGameStarted;
		}
		public override void OnPause()
		{
			base.OnPause();
			Unsubscribe();
			m_expiryCheck.StopCheckExpiry();
		}
		public override void OnDestroyView()
		{
			((ChallengeListAdapter)m_listView.Adapter).Detach();
			base.OnDestroyView();
		}
		private void Unsubscribe()
		{
			ChessLobbyManager lm = ((PlayChessApp)ChessAppInst.Current).LobbyManager;

			if (lm != null)
			{
				lm.SessionManager.OnGameStarted -= OnGameStarted;
			}
		}
		/// <summary>
		/// Challenges posted by the local player are ignored. Any other row is accepted.
		/// </summary>
		public void OnSelected(ChallengeItem _itm)
		{
			ChessLobbyManager lm = ((PlayChessApp)ChessAppInst.Current).LobbyManager;

			if (_itm.ChallengerId == lm.IdMe)
			{
				return;
			}
			lm.AcceptChallenge(_itm);
		}
	}
}
