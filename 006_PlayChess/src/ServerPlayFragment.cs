namespace PlayChess
{
	using System;
	using System.Linq;
	using System.Threading;
	using Android.App;
	using Android.Content;
	using Android.OS;
	using Android.Support.Design.Widget;
	using Android.Views;
	using Android.Widget;
	using VellaZa.Properties;
	using VellaZa.MonoDroid;
	using VellaZa.MonoDroid.Utils;
	using ChessFrameWork;
	using ChessFrameWork.SSubFrmwrk;
	using ChessFrameWork.UIControllers;
	using FrameWork;

	/// <summary>
	/// Screen for a live game against an online opponent. It handles draw offers, resignation,
	/// abort, rematch, applause, rating toasts and incoming challenges from that same opponent once
	/// the game is over.
	/// </summary>
	public class ServerPlayFragment : ServerGameFragment
	{
		#region Constants
		/// <summary>
		/// Delay before LocalReady is posted on the board view, so the signal goes out after the
		/// current UI work has finished.
		/// </summary>
		const int ReadyDelayMs = 100;	// time (ms) to wait before initialize game if there is running timer
		#endregion


		#region Fields
		/// <summary>
		/// Guards the single OnNewGame sound per session. SessionChanged clears it so the next game
		/// plays the sound again.
		/// </summary>
		bool m_bNewGamePosted;	// has new game signal been posted already

		// retained between activity instance
		[Retain]
		bool m_bHistoryAdded;	// played game has been added to history
		/// <summary>
		/// Set once the opponent declines our rematch, so the refusal toast is shown only once and
		/// the menu then repeats it on demand.
		/// </summary>
		bool m_bRematchCancelled;	// rematch cancelled
		/// <summary>
		/// Keeps a second accept/decline dialog from opening while one is already shown.
		/// </summary>
		bool m_bChallengeDialogOpen;	// accept decline dialog opened
		/// <summary>
		/// Once the user declines, further challenges from this opponent are declined straight away
		/// with no dialog.
		/// </summary>
		bool m_bChallengeDeclined;	// challenge was declined from this screen
		#endregion



		#region Init & terminate  
		public ServerPlayFragment()
		{ }

		public override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

		}

		public override void OnResume()
		{
			base.OnResume();
			// If the app was killed in the background, no lobby handlers are attached. OnPause
			// still detaches them, which does no harm.
			if(PlayChessApp.CheckKilledInBackround(this))
				return;
			var lobbyManager = PlayChessApp.It.LobbyManager;
			lobbyManager.OnChallengesChanged += lobbyManager_OnChallengesChanged;
			lobbyManager.SessionManager.OnGameStarted += SessionManager_OnGameStarted;
			lobbyManager.OnEloChanged += lobbyManager_OnEloChanged;
		}

		public override void OnPause()
		{
			var lobbyManager = PlayChessApp.It.LobbyManager;
			if(lobbyManager!=null) {
				lobbyManager.OnChallengesChanged -= lobbyManager_OnChallengesChanged;
				lobbyManager.SessionManager.OnGameStarted -= SessionManager_OnGameStarted;
				lobbyManager.OnEloChanged -= lobbyManager_OnEloChanged;
			}
			base.OnPause();
		}

		public override void OnDestroyView()
		{
			m_viwClock.OnTimeOverstepped-=OnOversteppedTime;
			DetachSessionEvents();
			base.OnDestroyView();
		}

		void DetachSessionEvents()
		{
			var session=PlaySession;
			if(session!=null) {
				session.OnReadyBoth-=OnReadyBoth;
				session.OnDrawOffer-=OnDrawOffered;
			}
			Ctrl.Game.OnHeaderChanged-=OnHeaderChanged;
		}

		void lobbyManager_OnEloChanged(object _sender, EloChangeArgs _e) {
			// A not_set rating type in the event falls back to the rating type in the game's clock
			// parameters. With neither, no toast is shown.
			var rt = _e.RatingType == RatingType.NONE ? (Game.Header.ClockParams?.HumanRatingType ?? RatingType.NONE) : _e.RatingType;
			if(rt == RatingType.NONE) return;
			if(!(Session is LWPlaySession)) return;

			// show toast
			var oldElo = _e.OldElo==0 ? Game.Header.Elos[(Session as LWPlaySession).LocalSide] : _e.OldElo;
			// With no known previous rating, from the event or the header, a change cannot be
			// shown.
			if(oldElo==0) return;

			new RatingChangeToast(
				Context,
				rt,
				oldElo,
				_e.NewElo
					).Show();
		}

		// must be protected
		protected override void LoadData()
		{
			if(Session==null)
				return;
			// Session may be assigned before the views exist. LoadData runs again after the view
			// is recreated.
			if(m_viwBoard==null)
				return; // view recreated

			var session=PlaySession;
			var descriptor=session.GameDescriptor;
			Ctrl.GameDescriptor=descriptor;
			m_viwBoard.SideToShow=session.LocalSide;
			// set mandatory properties early. Do not wait until be ready
			m_viwBoard.CanMove[session.LocalSide]=false;
			m_viwBoard.CanMove[session.LocalSide.ChangeSide()]=false;

			descriptor.Game.OnHeaderChanged+=OnHeaderChanged;
			var result=descriptor.Game.Header.Result;

			session.OnDrawOffer+=OnDrawOffered;
			// A finished game is only shown, unless the session is a restart. Then the ready
			// handshake and clock run again.
			if(!result.Finished() || session.IsRestart)
			{
				if(!session.BothReady)
				{
					session.OnReadyBoth+=OnReadyBoth;
					// If both are not ready yet, subscribe before signalling local readiness. This
					// way a reply that comes quickly is not missed.
					m_viwBoard.PostDelayed(LocalReady, ReadyDelayMs);
					m_viwClock.SetWait();
				}
				else
				{
					// Both are already ready, so no event will fire. Start the clock and unlock
					// the board now.
					OnReadyBoth(session);
				}

				m_snd.SetLocalSide(session.LocalSide);
			}

			OnHeaderChanged();


			if(!m_bNewGamePosted)
			{
				m_bNewGamePosted=true;
				// Posted to the controller's synchronization context, so the sound plays after the
				// current load has finished.
				Ctrl.SynchronizationContext.Post((_state) => {
					m_snd.OnNewGame();
				}, null);
			}

		}

		public override ILWGameSession Session { 
			get => base.Session; 
			set {
				// The event text is filled in before the base setter stores the session, so the
				// header is complete when it is loaded.
				if(value!=null)
					ConfigSession(value);
				// Per-game flags reset only when the session really changes. Setting the same
				// session again keeps them. The old session's and game's handlers go with it.
				if(value!=base.Session) {
					if(base.Session!=null)
						DetachSessionEvents();
					SessionChanged();
				}
				base.Session=value;
			}
		}
		/// <summary>
		/// Sets the event text of the game header if it is missing.
		/// </summary>
		void ConfigSession(ILWGameSession _session) {
			// The cast expects a play session. A watch session here would throw
			// InvalidCastException.
			var session=(LWPlaySession)_session;
			var header=session.GameDescriptor.Game.Header;

			if(string.IsNullOrEmpty(header.Event)) {
				var cp=header.ClockParams;
				var appCtx=ChessAppInst.Current;
				var strClock=cp.ToString(appCtx);
				var strRated=(session.Rated
							? appCtx.GetString(Resource.String.play_rated)
							: appCtx.GetString(Resource.String.play_not_rated));
				header.Event=$"{strRated}, {strClock}";
			}
		}

		void SessionManager_OnGameStarted(LWSessionManager _sender, ILWGameSession _session) {
			Session=_session;
		}

		void SessionChanged() {
			m_bChallengeDeclined=m_bNewGamePosted=m_bHistoryAdded=m_bRematchCancelled=false;
			// Resets the controller's write position, so the next game is stored as a new history
			// entry.
			DBGameController.WriteIndex=-1;
		}

		#endregion



		#region Operations  
		void lobbyManager_OnChallengesChanged(ChessLobbyManager _lobby) {
			if(!IsVisible)
				return;
			if(Ctrl.Game==null)
				return; // view destroyed
			// Challenges are handled only after the game has a result. During play they are
			// ignored.
			if(Ctrl.Game.Header.Result== GameResult.GAME_UNFINISHED)
				return;
			if(PlaySession==null)
				return;

			// show dialog if there is challenge waiting accept or decline
			var challenge=FindNew(_lobby.Challenges);
			if(challenge!=null) {
				if(m_bChallengeDeclined) {
					// The user already declined from this screen, so a repeated challenge is
					// declined without asking again.
					OnDeclineChallenge(null, null);
					return;
				}
				if(!m_bChallengeDialogOpen)
					HandleChallenge(challenge);
			}
			else {
				// With no open challenge, a declined challenge to the opponent after our rematch
				// offer means the rematch was refused.
				if(PlaySession.RematchSent && !m_bRematchCancelled) {
					var declined=FindDeclined(_lobby.Challenges);
					if(declined!=null) {
						m_bRematchCancelled=true; // rematch refused
						ShowRematchCanceled();
					}
				}
			}
		}

		void ShowRematchCanceled() {
			Toast.MakeText(Context,
				string.Format(Context.GetString(Resource.String.play_refuse_rematch), PlaySession.OpponentName),
				ToastLength.Short)
				.Show();
		}

		void HandleChallenge(ChallengeItem _challenge) {
			// open dialog ask user to accept or decline challenge
			m_bChallengeDialogOpen=true;
			var dlg=new AlertDialog.Builder(Activity)
				.SetMessage(Context.GetString(Resource.String.serv_accept_decline_challenge))
				.SetPositiveButton(Context.GetString(Resource.String.ok_Text), OnAcceptChallenge)
				.SetNegativeButton(Context.GetString(Resource.String.cancel_Text), OnDeclineChallenge)
				.SetTitle(Context.GetString(Resource.String.play_title))
				.SetCancelable(true)
				.Create();
			// Back or a tap outside dismisses it with no button, so the flag is cleared here too.
			dlg.DismissEvent+=(_s, _e) => m_bChallengeDialogOpen=false;
			dlg.Show();
		}

		void OnDeclineChallenge(object _sender, DialogClickEventArgs _e) {
			m_bChallengeDialogOpen=false;
			m_bChallengeDeclined=true;
			var lm=PlayChessApp.It.LobbyManager;
			// The challenge is looked up again on click because the list may have changed while
			// the dialog was open. The decline flag is set even if the challenge has gone.
			var challenge=FindNew(lm.Challenges);
			if(challenge==null)
				return;
			lm.DeclineChallenge(challenge);
		}

		void OnAcceptChallenge(object _sender, DialogClickEventArgs _e) {
			m_bChallengeDialogOpen=false;
			var lm=PlayChessApp.It.LobbyManager;
			var challenge=FindNew(lm.Challenges);
			if(challenge==null)
				return;
			lm.AcceptChallenge(challenge);
		}

		/// <summary>
		/// Matches only incoming, undeclined challenges from the current opponent. A null list
		/// gives null.
		/// </summary>
		ChallengeItem FindNew(System.Collections.Generic.List<ChallengeItem> _list) =>
			_list?.FirstOrDefault(_item => _item.IsIncoming && !_item.IsDeclined && _item.ChallengerId==PlaySession.IdOpponent);

		/// <summary>
		/// Matches our outgoing challenge to the current opponent that the opponent declined.
		/// </summary>
		ChallengeItem FindDeclined(System.Collections.Generic.List<ChallengeItem> _list) =>
			_list.FirstOrDefault(_item => _item.IsDeclined && _item.ToBeChallengedId==PlaySession.IdOpponent);

		void OnHeaderChanged(object _arg) {
			OnHeaderChanged();
			AddPlayedToHistoryOnce();
		}

		void OnHeaderChanged()
		{
			// this method is also called when game result changes -> adapt view
			var result=Ctrl.Game.Header.Result;
			Activity.SupportInvalidateOptionsMenu();

			// Abort also sets a result, so the local side is locked here, not only on normal game
			// end.
			if(result.Finished()) { // game finished, disable further moves (needed in case of abort)
				m_viwBoard.CanMove[PlaySession.LocalSide]=false;
			}
			((Android.Support.V7.App.AppCompatActivity)Activity).SupportActionBar.SetDisplayHomeAsUpEnabled(result.Finished());
		}



		/// <summary>
		/// Call it from any OnHeaderChanged.
		/// There can be more than two headerChages. Hence we need to decline repeated calls
		/// </summary>
		void AddPlayedToHistoryOnce()
		{
			// Runs on every header change. History is written only once per session, on the first
			// change that carries a result.
			if(Ctrl.Game.Header.Result== GameResult.GAME_UNFINISHED)
				return;
			if(m_bHistoryAdded) {
				return;
			}
			m_bHistoryAdded=true;

			// must be called when result is set
			PlayChessApp.It.AddPlayedToHistory(Ctrl.Game);
		}

		void OnDrawOffered(ILWGameSession _session, IOffer _offer)
		{
			var opp=PlaySession.OpponentName;
			Snackbar.Make(View, string.Format(GetString(Resource.String.play_offer_draw_msg), opp), Snackbar.LengthLong)
				.SetAction(Resource.String.play_accept, _v=> _offer.Accept())
				.Show();
		}

		void LocalReady() => PlaySession.LocalReady=true;

		void OnReadyBoth(ILWGameSession _session)
		{
			m_viwClock.Start();
			m_viwBoard.CanMove[PlaySession.LocalSide]=true;
		}
		#endregion



		#region View events  
		protected override void InitControls(View _viwRoot, Bundle _bnd)
		{
			base.InitControls(_viwRoot, _bnd);
			m_viwNota.Editable=false;
			m_viwNota.Navigable=false;
			m_viwBoard.OnMoveInput+=OnMoveInputHandlers.OverwriteMain;
			m_viwClock.OnTimeOverstepped+=OnOversteppedTime;
			m_tb.Visibility=ViewStates.Gone;
		}

		public override void OnCreateOptionsMenu(IMenu _mnu, MenuInflater _infl)
		{
			base.OnCreateOptionsMenu(_mnu, _infl);
			_infl.Inflate(Resource.Menu.f_serv_play, _mnu);
		}
		[Prepare(Resource.Id.m_applause)]
		[Prepare(Resource.Id.m_rematch)]
		void VisibleIfDone(IMenuItem _itm) => _itm.SetVisible(IsGameFinished);
		[Prepare(Resource.Id.m_draw_offer)]
		[Prepare(Resource.Id.m_resign_in)]
		void VisibleIfNotDone(IMenuItem _itm) => _itm.SetVisible(!IsGameFinished);
		/// <summary>
		/// Decides which menu items are shown. With no game loaded it counts as unfinished, so the
		/// in-game actions are shown.
		/// </summary>
		bool IsGameFinished {
			get {
				var g = Game;

				// during tooltip actions current window session
				// can be already done or is still waiting for the Game
				// => saved instance state and other situations
				if(g==null)
					return false;

				return (g.Header.Result).Finished();
			}
		}

		[Handler(Resource.Id.m_rematch)] void Rematch() {
			// The first tap sends the offer. Later taps only report its state, so there is never a
			// second offer.
			if(!PlaySession.RematchSent) {
				PlaySession.OfferRematch();
				Toast.MakeText(Context, Resource.String.play_rematch_offered, ToastLength.Short).Show();
				return;
			}
			if(m_bRematchCancelled) {
				ShowRematchCanceled();
				return;
			}
			Toast.MakeText(Context, Resource.String.play_rematch_waiting, ToastLength.Short).Show();
		}

		[Handler(Resource.Id.m_applause)] void Applause() {
			var man=PlayChessApp.It.LobbyManager;
			if(man.CanSendApplause()) {
				string opp=PlaySession.OpponentName;
				// Applause is counted only if the send succeeds. A refused or failed send falls
				// through to the "cannot applause" toast.
				bool bSent=man.SendEvaluation(new PlayerEvaluation(opp) { NGameApplause=1 });
				if(bSent) {
					Toast.MakeText(Context, string.Format(Context.GetString(Resource.String.play_sent_applause), opp), ToastLength.Short).Show();
					return;
				}
			}

			// cannot send in all cases
			Toast.MakeText(Context, Resource.String.play_cannot_applause, ToastLength.Short).Show();
		}

		[Handler(Resource.Id.m_resign_in)] void Resign() => ResignRequest(false);
		[Handler(Resource.Id.m_draw_offer)] void Draw() {
			// If the opponent already offered a draw, the menu item accepts it instead of making a
			// counter-offer.
			if(PlaySession.LastDrawOffer!=null)
				PlaySession.LastDrawOffer.Accept();
			else
				PlaySession.OfferDraw();
		}

		void OnOversteppedTime(object _sender, EventArgs _e) {
			// If our own clock ran out, report the loss on time. If the opponent's ran out, claim
			// the win by flag.
			if(PlaySession.LocalSide== Ctrl.GameDescriptor.CurrentPosition.SideToMove) {
				PlaySession.SetTimeOverstepped();
			} else {
				PlaySession.ClaimFlag();
			}
		}
		LWPlaySession PlaySession {
			get => (LWPlaySession)Session;
			set => Session=value;
		}

		#endregion

		public override bool OnBackPressed(bool _bSystemButton) {
			// return true to prevent exit from game screen
			if(PlayChessApp.CheckKilledInBackround(this))
				return false;
			if(PlaySession?.GameDescriptor?.Game==null) // destroyed in time of call =>memory cleaning
				return false;
			if(PlaySession.GameDescriptor.Game.Result.Finished()) // let back key do its usual job
				return false;
			// When abort is still allowed, back aborts the game and leaves the screen with no
			// confirmation.
			if(PlaySession.CanAbort) {
				// just abort game
				PlaySession.Abort();
				return false;
			}
			// Otherwise ask to resign, and leave only after the user confirms.
			ResignRequest(true);
			return true;
		}

		public void OnResignYes(bool _bClose) {
			PlaySession.Resign();
			if(_bClose)
				Activity.OnBackPressed();
		}

		void ResignRequest(bool _bClose)
		{
			new AlertDialog.Builder(Activity)
				.SetMessage(Context.GetString(Resource.String.play_resign_confirm))
				.SetTitle(Context.GetString(Resource.String.play_title))
				.SetCancelable(true)
				.SetPositiveButton(Android.Resource.String.Yes, delegate {
					OnResignYes(_bClose);
				})
				.SetNegativeButton(Android.Resource.String.No, delegate {
				})
				.Create()
				.Show();
		}

		public static ServerGameFragment Create(int _sessionID)
		{
			return Create<ServerPlayFragment>(_sessionID);
		}
	}
}
