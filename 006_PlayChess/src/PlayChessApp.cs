/*
 * Application object that owns the single chess lobby connection, its logon result, and the
 * per-user game history files. BeginGetLobbyManager either completes at once with a connected
 * manager of the same mode, or builds a new manager and queues the caller's callback. The lobby
 * then reports through ILobbyEvents: an ID means success, and each failure event first stores a
 * logon error. Both kinds of event flush the queue, and the callbacks call EndGetLobbyManager,
 * which throws the stored error or returns the manager. OnDoneWithLobby tears the session down,
 * and the same app object also runs the lost-password request, formula persistence and the list of
 * settings pages.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using VellaZa.MonoDroid;
using ChessFrameWork;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork.SSubFrmwrk;
using ChessFrameWork.UIControllers;
using FrameWork;
using FrameWork.SSubFrmwrk;
using Formula = ChessFrameWork.ChallengeFormula;

namespace PlayChess
{
	[Application(Label = "@string/APPLICATION_NAME",
		Debuggable = false,
		Icon = "@drawable/icon")]
	public class PlayChessApp : ChessApplication, ILobbyEvents
	{
		#region Implementation of ILobbyEvents

		public void OnReceivedStatistics(LobbyManager _sender, StatisticsData _stats)
		{
		}

		public void OnForceLogoff(LobbyManager _sender, int _nPopCount)
		{
		}

		/// <summary>
		/// An ID arriving while m_pLogonError is still null is the success path: the flushed
		/// callbacks get the manager from EndGetLobbyManager.
		/// </summary>
		public void OnIdReceived(LobbyManager _sender, YourIdData _data)
		{
			NotifyWaitingForIdReceive();
		}

		public void InvokeOnNewAccountResponse(LobbyManager _sender, NewAccount _acc)
		{
			// Copied to a local first, so a concurrent remove between the null check and the call
			// cannot leave a null delegate to invoke.
			var hnd = this.m_pInvokedOnNewAccountResponse;
			if (hnd != null)
				hnd(_sender, _acc);
		}

		public void OnInvalidPassword(LobbyManager _sender)
		{
			// Each failure handler sets the error before notifying, because the callbacks it
			// releases read m_pLogonError through EndGetLobbyManager.
			m_pLogonError = new InvalidPasswordException(GetString(Resource.String.err_InvlPwd));
			NotifyWaitingForIdReceive();
		}

		public void OnAlreadyLoggedOn(LobbyManager _mgr)
		{
			m_pLogonError = new LogonCnnException(GetString(Resource.String.err_AlreadyLoggedOn));
			NotifyWaitingForIdReceive();
		}

		public void OnUnreachable(LobbyManager _mgr)
		{
			m_pLogonError = new LogonCnnException(GetString(Resource.String.err_Unreachable));
			NotifyWaitingForIdReceive();
		}

		public void OnAccessDenied(LobbyManager _mgr)
		{
			m_pLogonError = new LogonCnnException(GetString(Resource.String.err_AccessDenied));
			NotifyWaitingForIdReceive();
		}

		public void OnAccountLockout(LobbyManager _mgr)
		{
			m_pLogonError = new LogonCnnException(GetString(Resource.String.err_AccountLockedOut));
			NotifyWaitingForIdReceive();
		}

		public void OnGuidDisabled(LobbyManager _mgr)
		{
			m_pLogonError = new LogonCnnException(GetString(Resource.String.err_GuidDisabled));
			NotifyWaitingForIdReceive();
		}

		public void OnReceiveIdTimeout(LobbyManager _mgr)
		{
			m_pLogonError = new LogonCnnException(GetString(Resource.String.err_ReiceiveIdTimeout));
			NotifyWaitingForIdReceive();
		}

		public void OnDisconnect(LobbyManager _mgr)
		{
		}

		#endregion

		#region Logon

		private const string SETTINGS_SHARED_FILE = "playchess_app";

		private const string CHESSDB_PACKAGE = "vellaza.android.chessdb";

		public ChessLobbyManager LobbyManager { get { return m_pMgr; } }

		/// <summary>
		/// The cast throws if the running application object is of another type. It is a second
		/// name for the same instance.
		/// </summary>
		public static PlayChessApp Current { get { return (PlayChessApp)ChessAppInst.Current; } }

		public static PlayChessApp It { get { return Current; } }

		private ChessLobbyManager m_pMgr;

		/// <summary>
		/// Caches the package check. The tested flag is set only on success, so a missing package
		/// is looked up and logged again on every access.
		/// </summary>
		private bool m_bPlayModeCanUseApps;
		private bool m_bPlayModeCanUseAppsTested;

		private LogonCnnException m_pLogonError;

		private CBAccountsManager m_pCBMgr;
		
		private UPicCache m_pPicCache;

		#endregion

		#region NewAccount

		private NewAccountResponseHandler m_pInvokedOnNewAccountResponse;

		/// <summary>
		/// Lock-free accessors: read the field, build the combined or reduced delegate, and publish
		/// it with CompareExchange only if the field still holds what was read. If two adds race,
		/// one exchange fails, rereads a value that already contains the other handler, and
		/// combines again, so neither handler is lost.
		/// </summary>
		public event NewAccountResponseHandler OnNewAccountResponse
		{
			add
			{
				NewAccountResponseHandler oldOne;
				NewAccountResponseHandler current = m_pInvokedOnNewAccountResponse;
				do {
					oldOne = current;
					var newOne = (NewAccountResponseHandler) Delegate.Combine(oldOne, value);
					current = System.Threading.Interlocked.CompareExchange(ref m_pInvokedOnNewAccountResponse,
						newOne, oldOne);
				}
				while (current != oldOne);
			}

			remove
			{
				NewAccountResponseHandler oldOne;
				NewAccountResponseHandler current = m_pInvokedOnNewAccountResponse;
				do {
					oldOne = current;
					var newOne = (NewAccountResponseHandler) Delegate.Remove(oldOne, value);
					current = System.Threading.Interlocked.CompareExchange(ref m_pInvokedOnNewAccountResponse,
						newOne, oldOne);
				}
				while (current != oldOne);
			}
		}

		#endregion

		public PlayChessApp(IntPtr _jHndl, JniHandleOwnership _trans)
			: base(_jHndl, _trans)
		{
			// With AutoSave on, each played or watched game added to history also becomes the
			// saved current game.
			this.AutoSave = true;
		}

		public override void OnCreate()
		{
			base.OnCreate();
			DoInit();
		}

		public static void SOnDoneWithLobby()
		{
			(ChessAppInst.Current as PlayChessApp).OnDoneWithLobby();
		}

		#region Monodroid

		private void DoMonodroid()
		{
			CBGuid.HWGuidSource = new StoredRandomGuid(this);
		}

		#endregion

		#region Init

		private void DoInit()
		{
			DoVellaZaLib();
			DoMonodroid();
		}

		#endregion

		#region VellaZaLib

		private void DoVellaZaLib()
		{
			LogonClientConnection.VersionCodeSource = new AndroidVersionSource(this);
		}

		#endregion

		#region --- [PlayMode] ---

		/// <summary>
		/// GetPackageInfo throws when the package is not installed. That is caught and logged, and
		/// the property then returns false.
		/// </summary>
		private bool HavePenAndPaper
		{
			get
			{
				if (!m_bPlayModeCanUseAppsTested)
				{
					PackageManager pm = this.PackageManager;
					try
					{
						using (pm.GetPackageInfo(A.MH.T(7819), PackageInfoFlags.MetaData))
						{
							m_bPlayModeCanUseApps = true;
							m_bPlayModeCanUseAppsTested = true;
						}
					}
					catch (Exception)
					{
						Logger.Info(A.MH.T(7870), A.MH.T(7897));
					}
				}
				return m_bPlayModeCanUseApps;
			}
		}

		public override string AppToBuyToUseAll
		{
			get
			{
				return A.MH.T(7819);
			}
		}

		#endregion

		#region LobbyManagement

		/// <summary>
		/// Callers waiting for a logon outcome. Each entry's Result holds the callback that will
		/// receive that entry.
		/// </summary>
		private readonly List<TAsyncResult<AsyncCallback>> m_pPendingOpRequests =
			new List<TAsyncResult<AsyncCallback>>();

		private void NotifyWaitingForIdReceive()
		{
			// Each callback runs synchronously with its own result object, and the list is emptied
			// afterwards, so each waiter is notified once.
			foreach (TAsyncResult<AsyncCallback> pRes in this.m_pPendingOpRequests)
			{
				pRes.Result.Invoke(pRes);
			}
			this.m_pPendingOpRequests.Clear();
		}

		/// <summary>
		/// Reuses the current manager only when it is connected and in the same play mode;
		/// otherwise the current one is logged out and disconnected, and the request waits in
		/// m_pPendingOpRequests until an ID or a logon error arrives.
		/// </summary>
		public IAsyncResult BeginGetLobbyManager(AuthenticationData _logon,
		                                         AsyncCallback _cb, object _ctx = null)
		{
			var arRet = new TAsyncResult<AsyncCallback>(_cb, _ctx, _ => false);
			// Cleared so an error from an earlier attempt cannot fail this one.
			m_pLogonError = null;

			arRet.Result = _cb;
			// For example, a manager connected in play mode serves a second play request at once,
			// but a watch request tears it down and reconnects.
			if (m_pMgr != null && m_pMgr.IsConnected && m_pMgr.AuthenticationData.PlayMode == _logon.PlayMode)
			{
				_cb(arRet);
				return arRet;
			}
			if (m_pMgr != null)
			{
				// Detached before logout so the old manager's events no longer reach this app.
				m_pMgr.OnLostConnect -= HandleOnLostConnect;
				m_pMgr.LogOut();
				m_pMgr.Disconnect();
			}
			m_pMgr = null;

			this.m_pPendingOpRequests.Add(arRet);
			SetupMgr(_logon);
			return arRet;
		}

		private void SetupMgr(AuthenticationData _acc)
		{
			var pLsr = new LobbyManagerAlertListener();

			// Events = this routes the lobby's ILobbyEvents callbacks, such as the ID and failure
			// events above, to this application.
			m_pMgr = new ChessLobbyManager(pLsr, _acc) {Events = this};
			m_pMgr.SyncContext = SynchronizationContext;
			m_pMgr.OnNewAccountResponse += InvokeOnNewAccountResponse;
			m_pMgr.OnLostConnect += HandleOnLostConnect;
			// Started before Connect, so the service is created (and finds this manager) before
			// any connect result, such as an unreachable server, is handled.
			LobbyGuardService.StartService(this);
			m_pMgr.Connect();
		}

		private void HandleOnLostConnect(object sender, EventArgs e)
		{
			// Application closed.
			if (m_pMgr == null)
				return;

			// Subscribing to OnReconnect here, and unsubscribing when it fires, pairs each
			// lost-connection toast with one resumed toast.
			Toast.MakeText(this, Resource.String.txtConnectionLostReconnecting, ToastLength.Short).Show();
			m_pMgr.OnReconnect += HandleOnReconnect;
		}

		private void HandleOnReconnect(object sender, EventArgs e)
		{
			// Application closed.
			if (m_pMgr == null)
				return;

			Toast.MakeText(this, Resource.String.txtConnectionResumed, ToastLength.Short).Show();
			m_pMgr.OnReconnect -= HandleOnReconnect;
		}

		/// <summary>
		/// On a stored logon error the manager is disconnected and dropped, with the guard service
		/// started for it, before the error is thrown, so the next Begin call starts a new connection.
		/// </summary>
		public ChessLobbyManager EndGetLobbyManager(IAsyncResult _ar)
		{
			// Check if we had an exception and if the manager has disconnected itself yet.
			if (this.m_pLogonError != null)
			{
				m_pMgr.Disconnect();
				m_pMgr = null;
				LobbyGuardService.StopService(this);
				throw (m_pLogonError);
			}
			return m_pMgr;
		}

		#endregion

		#region CBManager

		public CBAccountsManager CBAccountsManager
		{
			// Created on first use and kept for the life of the application.
			get { return m_pCBMgr ?? (m_pCBMgr = new CBAccountsManager(this)); }
		}

		#endregion

		/// <summary>
		/// Does nothing without a manager. Queued logon callbacks are dropped, not invoked. The
		/// picture cache is disposed and nulled, so the next UPicCache access builds a new one. The
		/// history databases are closed and reopen lazily on the next added game.
		/// </summary>
		public void OnDoneWithLobby()
		{
			if (m_pMgr == null)
				return;

			m_pPendingOpRequests.Clear();
			// Do not receive a message, if the activity is destroyed.
			m_pMgr.OnLostConnect -= HandleOnLostConnect;
			m_pMgr.LogOut();
			m_pMgr.Disconnect();
			LobbyGuardService.StopService(this);
			if (m_pPicCache != null)
			{
				m_pPicCache.Dispose();
				m_pPicCache = null;
			}

			CloseDatabases();
		}

		private const string FORMULA_CFG_KEY = "FormulaContainer";

		/// <summary>
		/// Wraps the formula in a FormulaContainer stored through ConfigUtil under the same key
		/// that LoadFormula reads.
		/// </summary>
		public void SaveFormula(Formula _frm)
		{
			ConfigUtil.SetCfgObj(this, A.MH.T(7936), new FormulaContainer(_frm));
		}

		public Formula LoadFormula()
		{
			// Returned when nothing has been saved, so callers always receive a Formula.
			var dtDflt = new FormulaContainer(new Formula());
			return ConfigUtil.GetCfgObj(this, A.MH.T(7936), dtDflt).Formula;
		}

		#region PasswordRequest

		/// <summary>
		/// Marks a manager created for a lost-password request. OnLostPWDDone notifies only for
		/// managers carrying this mode.
		/// </summary>
		private const int REQ_LOST_PWD_MODE = 5;

		public void OnLostPWDDone(LobbyManager _mgr)
		{
			if (_mgr.AuthenticationData.m_nMode == REQ_LOST_PWD_MODE)
				NotifyOnPWDRequested();
		}

		#region Asynchron Request

		AsyncCallback m_pCbOnPWDReq;
		private object m_ctxWaitForPWDReset;

		/// <summary>
		/// Builds logon data from the user ID and e-mail with an empty password and the
		/// lost-password mode, then connects a new manager through SetupMgr. The callback and
		/// context are both handed to BeginWaitForPWDReset and kept for NotifyOnPWDRequested.
		/// </summary>
		public IAsyncResult BeginRequestLostPWD(string _strUid, string _strEmail,
		                                        AsyncCallback _cb = null, object _ctx = null)
		{
			m_pCbOnPWDReq = _cb;
			m_ctxWaitForPWDReset = _ctx;

			var acc = new AuthenticationData(_strUid, _strEmail, "");
			acc.PlayMode = true;
			acc.m_nMode = REQ_LOST_PWD_MODE;

			SetupMgr(acc);
			return m_pMgr.BeginWaitForPWDReset(_cb, _ctx);
		}

		public void EndRequestLostPWD(IAsyncResult _ar)
		{
			// After the wait ends, the whole lobby session is torn down through OnDoneWithLobby.
			m_pMgr.EndWaitForPWDReset(_ar);
			OnDoneWithLobby();
		}

		private void NotifyOnPWDRequested()
		{
			int nRes = 0;
			// A completed result carrying 0 and the stored context. Both fields are cleared after
			// the call, so a second notification finds no callback and does nothing.
			var res = new TAsyncResult<int>(nRes, m_ctxWaitForPWDReset, _ => true);
			m_pCbOnPWDReq?.Invoke(res);;
			m_ctxWaitForPWDReset = null;
			m_pCbOnPWDReq = null;
		}

		#endregion

		public UPicCache UPicCache { get { return m_pPicCache ?? (m_pPicCache = new UPicCache()); } }

		public override int[] Settings
		{
			get
			{
				// Page order: book settings, the table-base and favourites layouts, then engine
				// settings.
				var lst = new List<int>();
				lst.AddRange(this.BookSettings);
				lst.Add(Resource.Layout.PlayChess_SettingsFragment_TableBaseView);
				lst.Add(Resource.Layout.PlayChess_SettingsFragment_FavouritesPageView);
				lst.AddRange(this.EngineSettings);
				return lst.ToArray();
			}
		}

		public override void OnLowMemory()
		{
			// Closing here only frees memory; both databases reopen on the next appended game.
			CloseDatabases();

			base.OnLowMemory();
		}

		/// <summary>
		/// Opened lazily per logged-on user and closed by CloseDatabases.
		/// </summary>
		private IUpdatableChessDatabase m_pHistoryDB;
		private IUpdatableChessDatabase m_pWatchedHistoryDB;

		private void CloseDatabases()
		{
			if (m_pHistoryDB != null)
			{
				((IChessDatabase)m_pHistoryDB).Close();
				m_pHistoryDB = null;
			}

			if (m_pWatchedHistoryDB != null)
			{
				((IChessDatabase)m_pWatchedHistoryDB).Close();
				m_pWatchedHistoryDB = null;
			}
		}

		const string NAME_SERVER_GAMES_FILE = "server.played.{0}.pgn";
		const string NAME_WATCHED_GAMES_FILE = "server.watched.{0}.pgn";
		
		public void AddPlayedToHistory(CBGame _gm)
		{
			if (_gm == null)
				return;
			// A failure to open or append is logged and swallowed, so the game still reaches the
			// general history and the current-game save below. The null-conditional covers
			// OpenHistoryDB returning null when there is no manager.
			try
			{
				if (m_pHistoryDB == null)
				{
					m_pHistoryDB = OpenCurrentHistoryDB();
				}
				m_pHistoryDB?.AppendGame(_gm);
			}
			catch (Exception)
			{
				Logger.Error(A.MH.T(7870), A.MH.T(7969));
			}

			AddToHistory(_gm);
			SaveAsCurrentGame(_gm);
		}

		public void AddWatchedToHistory(CBGame _gm)
		{
			if (_gm == null)
				return;
			try
			{
				if (m_pWatchedHistoryDB == null)
					m_pWatchedHistoryDB = OpenWatchedHistoryDB();
				m_pWatchedHistoryDB?.AppendGame(_gm);
			}
			catch
			{
				Logger.Error(A.MH.T(7870), A.MH.T(8109));
			}

			AddToHistory(_gm);
			SaveAsCurrentGame(_gm);
		}

		private void SaveAsCurrentGame(CBGame _gm)
		{
			if (this.AutoSave)
			{
				CurrentGame = _gm;
				SaveGameState();
			}
		}

		private IUpdatableChessDatabase OpenCurrentHistoryDB()
		{
			return OpenHistoryDB(A.MH.T(8253));
		}

		private IUpdatableChessDatabase OpenWatchedHistoryDB()
		{
			return OpenHistoryDB(A.MH.T(8296));
		}

		private IUpdatableChessDatabase OpenHistoryDB(string _szFileFormat)
		{
			if (m_pMgr == null)
				return null;
			// The manager's UID is stripped by the regex, lowercased, and placed at {0} in the
			// file format. For example, a format "x.{0}.pgn" with UID "Abc", where the regex
			// removes nothing, gives "x.abc.pgn".
			string strUid = new Regex(A.MH.T(8341)).Replace(m_pMgr.UID, "").ToLowerInvariant();

			string strNameOfPlayedFile = string.Format(_szFileFormat, strUid);
			IChessDatabase pDB = DBManager.Open(GetLocalPath(strNameOfPlayedFile), false, true);
			if (pDB == null)
				return null;

			// A database that cannot be updated is closed before returning null, so it is not left
			// open.
			if (!(pDB is IUpdatableChessDatabase))
			{
				pDB.Close();
				return null;
			}
			return pDB as IUpdatableChessDatabase;
		}

		public override bool CanUseOnlineBook
		{
			// Both online features depend on the package check in HavePenAndPaper.
			get { return this.HavePenAndPaper; }
		}

		public override bool CanUseOnlineDB
		{
			get { return this.HavePenAndPaper; }
		}

		protected override void InitLogging()
		{
			base.InitLogging();
		}

		public void PrepareNewAccount(LocalChessPlayerItem _itm)
		{
			// Nothing here yet.
		}

		#endregion

        public static bool CheckKilledInBackround(Android.Support.V4.App.Fragment _frag)
        {
            // A detached fragment has a null Activity, which the overload below treats as killed.
            return CheckKilledInBackround(_frag.Activity);
        }

		/// <summary>
		/// Execute this method for each callback that need services to be running.
		/// </summary>
		/// <returns>True if the activity is gone, finishing or has no lobby connection.</returns>
		public static bool CheckKilledInBackround(Activity _act)
        {
			if (_act == null)
			{
				Logger.Debug(A.MH.T(7870), A.MH.T(8346));
				// Here the service was killed or the app stopped.
				return true;
			}

			if (_act.IsFinishing)
			{
				Logger.Debug(A.MH.T(7870), A.MH.T(8381));
				// The activity returns normally.
				return true;
			}

			PlayChessApp pApp = (ChessAppInst.Current as PlayChessApp);
			// With no lobby manager, the activity is also finished before true is returned.
			if (pApp.m_pMgr == null)
			{
				Logger.Debug(A.MH.T(7870), A.MH.T(8462));
				_act.Finish();

				return true;
			}
			return false;
		}
	}
}
