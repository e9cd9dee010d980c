/*
 * Drives the logon flow for a host fragment and reports one outcome back to it. It can open the
 * logon screen, or skip it when stored credentials exist; it can also create a new account or
 * request a lost password. Each screen it starts carries a serialized LogonExtra with the caller's
 * request code and flags, so the logon and new-account result handlers can recover them from the
 * returned intent. Results come in through OnActivityResult, which routes them by the internal
 * request codes. The final outcome goes to m_host.OnActivityResult under the caller's own request
 * code as a CBGuiResult. Lobby connections run asynchronously through PlayChessApp's Begin/End
 * pairs.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork.UIControllers;
using FrameWork.SSubFrmwrk;
using MCommon;
using FrameWork;
using ChessFrameWork;
using Android.Widget;
using Android.Views;

namespace PlayChess
{
	public class LogonActions
	{
		/// <summary>
		/// Round-trip state stored in the intents of the logon and account screens. Fields are
		/// written and read in the same fixed order, an int then two bools; changing one side
		/// without the other corrupts the values read back.
		/// </summary>
		private class LogonExtra : IDataBufferSerializable
		{
			/// <summary>
			/// Exists only so the serializer can create an empty instance before calling
			/// ReadFromDataBuffer; the true flag turns any direct call into a compile error.
			/// </summary>
			[Obsolete("FOR REFLECTION USE ONLY", true)]
			public LogonExtra()
			{}
			public LogonExtra(int _reqCode, bool _playMode, bool _forceEdit)
			{
				RequestCode = _reqCode;
				PlayMode = _playMode;
				ForceEdit = _forceEdit;
			}

			/// <summary>
			/// When true, ShowLogon opens the logon form instead of reusing stored credentials.
			/// </summary>
			public bool ForceEdit
			{
				get;
				private set;
			}

			public bool PlayMode
			{
				get;
				private set;
			}

			/// <summary>
			/// The caller's own request code, handed back unchanged as the first argument of
			/// m_host.OnActivityResult; it is separate from the internal REQ_* codes.
			/// </summary>
			public int RequestCode
			{
				get;
				private set;
			}

			public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
			{
				using (_pDataBuf.BeginRead())
				{
					this.RequestCode = _pDataBuf.ReadInt();
					this.PlayMode = _pDataBuf.ReadBool();
					this.ForceEdit = _pDataBuf.ReadBool();
				}
				return true;
			}

			public void WriteToDataBuffer(DataBuffer _pDataBuf)
			{
				using (_pDataBuf.BeginWrite())
				{
					_pDataBuf.WriteInt(this.RequestCode);
					_pDataBuf.WriteBool(this.PlayMode);
					_pDataBuf.WriteBool(this.ForceEdit);
				}
			}
		}

		/// <summary>
		/// Fragment that launches every screen here and receives the final result; async callbacks
		/// check its Context before showing toasts, since it may be detached by then.
		/// </summary>
		private readonly Android.Support.V4.App.Fragment m_host;

		private const string LOG_TAG = "LogonActions";

		/// <summary>
		/// These three codes are the cases in OnActivityResult and the code used in
		/// ShowLogon.
		/// </summary>
		private const int REQ_LOGON = 10000;

		private const int REQ_NEW_ACCOUNT = 10001;

		private const int REQ_LOST_PWD = 10002;

		public LogonActions(Android.Support.V4.App.Fragment _host)
		{
			m_host = _host;
			
		}

		public void GetLobbyManager(int _reqCode, bool _playMode, bool _forceEdit)
		{
			this.GetLobbyManager(_reqCode, null, _playMode, _forceEdit);
		}

		/// <summary>
		/// Wraps the caller's request code and flags in a LogonExtra and starts the logon; a null
		/// _ad makes ShowLogon fall back to the account manager's stored credentials.
		/// </summary>
		public void GetLobbyManager(int _reqCode, AuthenticationData _ad, bool _playMode, bool _forceEdit)
		{
			LogonExtra extra = new LogonExtra(_reqCode, _playMode, _forceEdit);
			this.StartLogon(_ad, extra);
		}

		private void StartLogon(LogonActions.LogonExtra _extra)
		{
			this.StartLogon(null, _extra);
		}

		private void StartLogon(FrameWork.AuthenticationData _ad, LogonActions.LogonExtra _extra)
		{
			this.ShowLogon(_ad, _extra);
		}

		/// <summary>
		/// Routes results of the screens started here by internal request code and ignores any
		/// other code; the Android result code is reinterpreted as a CBGuiResult.
		/// </summary>
		public void OnActivityResult(int _requestCode, int _resultCode, Android.Content.Intent _data)
		{
			Logger.Debug(LOG_TAG, "+OnActivityResult reqCode={0}", _requestCode);

			switch (_requestCode)
			{
				case REQ_NEW_ACCOUNT:
					this.OnNewAccountResult((CBGuiResult)_resultCode, _data);
					break;
				case REQ_LOGON:
					this.OnLogonResult((CBGuiResult)_resultCode, _data);
					break;
				case REQ_LOST_PWD:
					this.OnLostPwdResult((CBGuiResult)_resultCode, _data);
					break;
			}
		}

		private void OnLogonResult(CBGuiResult _result, Android.Content.Intent _data)
		{
			PlayChessApp playChessApp = (PlayChessApp) (ChessAppInst.Current);
			CBAccountsManager cBAccountsManager = playChessApp.CBAccountsManager;
			AuthenticationData data = CBEditorActivity<AuthenticationData, LogonFragment, TDataBufferMarchaller<AuthenticationData>>.GetData(_data);
			// The extra travels in the returned intent; without it the caller's request code is
			// unknown, so the result is dropped.
			LogonExtra extra = LogonActivity.GetExtra<LogonExtra>(_data);

			if (extra == null)
			{
				return;
			}

			switch (_result)
			{
				case CBGuiResult.OK:
				{
					if (data != null)
					{
						// Credentials are stored only when a UID is present, but authentication is
						// attempted either way.
						if (!string.IsNullOrEmpty(data.UID))
						{
							cBAccountsManager.AddAuthentication(data);
						}
						
						this.Authenticate(data, extra);
					}
					break;
				}
					// Cancel ends the whole flow and is reported to the host with no data.
					case CBGuiResult.CANCEL:
					{
						this.m_host.OnActivityResult(extra.RequestCode, (int) CBGuiResult.CANCEL, null);
						break;
					}
					// IGNORE is what LogonActivity returns from the new-account button; the typed
					// UID, if any, seeds the new account.
					case CBGuiResult.IGNORE:
					{
						this.StartNewAccount(data, extra);
						break;
					}
					// EXIT is what LogonActivity returns from the lost-password button; its UID
					// prefills the request dialog.
					case CBGuiResult.EXIT:
					{
						if (data != null)
						{
							this.OnLostPWD(this.m_host.Context, data.UID);
						}
						break;
					}
			}
		}

		/// <summary>
		/// Handles the player editor result: it stores the new credentials, connects to the lobby,
		/// and finishes account creation through server responses. NewAccount responses are handled
		/// on the UI thread, while the connection callback sends the profile and reports OK or
		/// ERROR to the host.
		/// </summary>
		private void OnNewAccountResult(CBGuiResult _result, Android.Content.Intent _data)
		{
			PlayChessApp playChessApp = (PlayChessApp)(ChessAppInst.Current);
			
			ChessPlayerItem playerItem = CBEditorActivity<ChessPlayerItem, PlayerDataEditFragment, TDataBufferMarchaller<ChessPlayerItem>>.GetData(_data);
			LocalChessPlayerItem localPlayerItem = null;
			if (playerItem != null)
			{
				// New accounts start at rank 1 on both the edited item and the local copy that is
				// later handed to the lobby manager.
				playerItem.GetChessCBPlayerData().Rank.m_nRank = 1;
				localPlayerItem = new LocalChessPlayerItem(playerItem);
				localPlayerItem.GetChessCBPlayerData().Rank.m_nRank = 1;
			}

			LogonExtra extra = PlayerDataEditActivity.GetExtra<LogonExtra>(_data);

			// Cancel also releases the lobby through OnDoneWithLobby before returning.
			if (_result == CBGuiResult.CANCEL)
			{
				this.m_host.OnActivityResult(extra.RequestCode, (int) CBGuiResult.CANCEL, null);
				playChessApp.OnDoneWithLobby();
				return;
			}
			if (playerItem == null)
			{
				return;
			}

			// The edited UID and password become the credentials used to connect, and PlayMode is
			// copied from the caller's flags.
			AuthenticationData authenticationData = new AuthenticationData()
			{
				PWD = playerItem.GetChessCBPlayerData().PWD,
				UID = playerItem.UID,
				m_nMode = 2,
				PlayMode = extra.PlayMode

			};

			playChessApp.CBAccountsManager.AddAuthentication(authenticationData);

			// Declared first as null so the lambdas below capture the variable itself and can
			// unsubscribe the wrapper that is assigned to it further down.
			NewAccountResponseHandler responseHandler = null;
			NewAccountResponseHandler onResponse = (lobbyManager, response) =>
			{
				// The fragment may be detached by the time a response arrives; the response is
				// then ignored.
				if (this.m_host.Context == null)
				{
					return;
				}
				string message = LogonActions.GetNewAccountMessage(this.m_host.Context, response);
				// WAITFORDATA means the server expects the account data: the local player item is
				// attached to the lobby manager and the NEW_ACCOUNT message is sent.
				if (response == FrameWork.NewAccount.WAITFORDATA)
				{
					((ChessFrameWork.SSubFrmwrk.ChessLobbyManager)lobbyManager).SetPlayerItem(localPlayerItem);
					lobbyManager.Send(playerItem.GetChessCBPlayerData().GetSocketsMessage(SocketsMessageType.NEW_ACCOUNT));
					return;
				}
				// SUCCESS needs no action here and leaves the handler subscribed.
				if (response != FrameWork.NewAccount.SUCCESS)
				{
					// A taken or reserved name reopens the player editor with the same data and
					// extra so the user can pick another UID; its result returns here under
					// REQ_NEW_ACCOUNT.
					if (response == FrameWork.NewAccount.USER_EXISTS || response == FrameWork.NewAccount.USER_RESERVEDNAME)
					{
						Toast.MakeText(this.m_host.Context, string.Format(message, playerItem.UID), ToastLength.Short).Show();
						playChessApp.OnNewAccountResponse -= responseHandler;
						playChessApp.OnDoneWithLobby();
						PlayerDataEditActivity.StartForResult<LogonActions.LogonExtra>(this.m_host, REQ_NEW_ACCOUNT, playerItem, true, extra);
						return;
					}
					// Any other failure shows the message and ends the flow with ERROR.
					Toast.MakeText(this.m_host.Context, string.Format(message, playerItem.UID), ToastLength.Short).Show();
					playChessApp.OnNewAccountResponse -= responseHandler;
					playChessApp.OnDoneWithLobby();
					this.m_host.OnActivityResult(extra.RequestCode, (int) CBGuiResult.ERROR, null);
				}
			};

			// Wraps onResponse so it runs through the application's synchronization context, where
			// toasts and fragment calls can be made.
			responseHandler = (lobbyManager, response) =>
			{
				Application.SynchronizationContext.Post(state => onResponse(lobbyManager, response), null);
			};

			// On success the profile and picture are sent before the host gets CBGuiResult.OK,
			// Android's RESULT_OK (-1).
			AsyncCallback callback = (asyncResult) =>
			{
				ChessFrameWork.SSubFrmwrk.ChessLobbyManager chessLobbyManager = null;
				try
				{
					// EndGetLobbyManager rethrows connection failures; these unsubscribe the
					// response handler and report ERROR.
					chessLobbyManager = playChessApp.EndGetLobbyManager(asyncResult);
				}
				catch (Exception exception)
				{
					playChessApp.OnNewAccountResponse -= responseHandler;
					Toast.MakeText(this.m_host.Context, exception.Message, ToastLength.Short).Show();
					this.m_host.OnActivityResult(extra.RequestCode, (int) CBGuiResult.ERROR, null);
					return;
				}
				chessLobbyManager.SendPlayerData();
				chessLobbyManager.Send(new CBSetPicture(chessLobbyManager.UID, playerItem.m_bPicture), 1);
				playChessApp.OnNewAccountResponse -= responseHandler;
				this.m_host.OnActivityResult(extra.RequestCode, (int) CBGuiResult.OK, null);
			};
			// Subscribed before the connection starts, so responses raised while connecting reach
			// the handler.
			playChessApp.OnNewAccountResponse += responseHandler;
			playChessApp.BeginGetLobbyManager(authenticationData, callback, null);
		}

		/// <summary>
		/// Maps a new-account response to a user message. WAITFORDATA and SUCCESS show no message,
		/// and unknown values fall to the generic error.
		/// </summary>
		private static string GetNewAccountMessage(Context _ctx, FrameWork.NewAccount _response)
		{
			switch (_response)
			{
				case FrameWork.NewAccount.WAITFORDATA:
				case FrameWork.NewAccount.SUCCESS:
				{
					return "";
				}
				case FrameWork.NewAccount.BAD_PASSWORD:
				{
					return _ctx.GetString(Resource.String.MSG_PASSWORD_WRONG);
				}
				case FrameWork.NewAccount.USER_EXISTS:
				{
					return _ctx.GetString(Resource.String.MSG_UID_ALREADY_TAKEN);
				}
				case FrameWork.NewAccount.USER_RESERVEDNAME:
				{
					return _ctx.GetString(Resource.String.MSG_ACCOUNT_INVALID);
				}
				default:
				{
					return _ctx.GetString(Resource.String.MSG_UNPREDICTABLE_ERROR);
				}
			}
		}

		/// <summary>
		/// Opens the player editor for a fresh account at rank 1, filled with app defaults and the
		/// UID typed on the logon form, if any; the extra is passed on so OnNewAccountResult can
		/// recover the caller's request code.
		/// </summary>
		private void StartNewAccount(FrameWork.AuthenticationData _ad, LogonActions.LogonExtra _extra)
		{
			LocalChessPlayerItem data = new LocalChessPlayerItem();
			((PlayChessApp) ChessAppInst.Current).PrepareNewAccount(data);

			data.GetChessCBPlayerData().Rank.m_nRank = 1;

			if (_ad != null)
			{
				if (!string.IsNullOrEmpty(_ad.UID))
				{
					data.UID = _ad.UID;
				}
			}

			PlayerDataEditActivity.StartForResult<LogonActions.LogonExtra>(this.m_host, REQ_NEW_ACCOUNT, data, true, _extra);
		}

		/// <summary>
		/// Handles the lost-password dialog; only OK starts a request, and any other result is
		/// ignored.
		/// </summary>
		private void OnLostPwdResult(CBGuiResult _result, Android.Content.Intent _data)
		{
			switch (_result)
			{
				case CBGuiResult.OK:
				{
					string result = EditTextDialogFragment.GetResult(_data);
					string infoContext = EditTextDialogFragment.GetInfoContext(_data);
					// Trimmed so stray spaces around the entered text are not passed on.
					result = result.Trim();
					PlayChessApp playChessApp = (PlayChessApp) (ChessAppInst.Current);
					// Captured now so the async callback still has a context for its toast.
					Context context = this.m_host.Context;
					AsyncCallback stateCallback = new AsyncCallback(delegate(IAsyncResult asyncResult)
						         {
							         // The progress dialog comes back as the async state given to
							         // BeginRequestLostPWD, which lets the callback dismiss it.
							         Android.Support.V4.App.DialogFragment dialogFragment = asyncResult.AsyncState as Android.Support.V4.App.DialogFragment;

							         if (dialogFragment != null)
							         {
								         dialogFragment.DismissAllowingStateLoss();

							         }
							         playChessApp.EndRequestLostPWD(asyncResult);
							         Toast.MakeText(context, Resource.String.MSG_EMAIL_HAS_BEEN_SENT, ToastLength.Short).Show();
						         });
					ProgressDialogFragment progressFrg = ProgressDialogFragment.Show(this.m_host, Resource.String.PROGRESS_SENDING_REQUEST, null);
					playChessApp.BeginRequestLostPWD(infoContext, result, stateCallback, progressFrg);
					break;
				}
			}
		}

		/// <summary>
		/// Shows a text dialog prefilled with the UID; without a UID no dialog opens. The target
		/// fragment and REQ_LOST_PWD send the dialog's result to the host under that code.
		/// </summary>
		public void OnLostPWD(Android.Content.Context _ctx, string _strUID)
		{
			if (string.IsNullOrEmpty(_strUID))
			{
				return;
			}
			EditTextDialogFragment fragment = EditTextDialogFragment.Create(_ctx, Resource.String.LGI_REQUEST_PWD, null, _strUID);
			fragment.SetTargetFragment(this.m_host, REQ_LOST_PWD);
			fragment.Show(this.m_host.FragmentManager, "EMAIL_ADDRESS");
		}

		/// <summary>
		/// Connects to the lobby with the given credentials and reports OK or ERROR to the host. A
		/// wrong password reopens the logon form with ForceEdit set; without that flag ShowLogon
		/// would resubmit the same non-null credentials at once.
		/// </summary>
		private void Authenticate(FrameWork.AuthenticationData _ad, LogonActions.LogonExtra _extra)
		{
			PlayChessApp playChessApp = (PlayChessApp) (ChessAppInst.Current);
			ProgressDialogFragment fragment =
				ProgressDialogFragment.Show(this.m_host, Resource.String.PROGRESS_AUTHENTICATING, null);
			AsyncCallback stateCallback = (asyncResult) =>
			{
				fragment.DismissAllowingStateLoss();
				try
				{
					playChessApp.EndGetLobbyManager(asyncResult);
					this.m_host.OnActivityResult(_extra.RequestCode, (int) CBGuiResult.OK, null);

				}
				catch (InvalidPasswordException exception)
				{
					if (this.m_host.Context != null)
					{
						Toast.MakeText(this.m_host.Context, exception.Message, ToastLength.Short).Show();
						this.StartLogon(_ad, new LogonActions.LogonExtra(_extra.RequestCode, _extra.PlayMode, true));
					}
					else
					{
						this.m_host.OnActivityResult(_extra.RequestCode, (int) CBGuiResult.ERROR, null);
					}
				}
				catch (Exception exception)
				{
					if (this.m_host.Context != null)
					{
						Toast.MakeText(this.m_host.Context, exception.Message, ToastLength.Short).Show();
					}
					this.m_host.OnActivityResult(_extra.RequestCode, (int) CBGuiResult.ERROR, null);
				}
			};
			// PlayMode is written onto the caller's credentials object itself before connecting.
			_ad.PlayMode = _extra.PlayMode;
			playChessApp.BeginGetLobbyManager(_ad, stateCallback, null);
		}

		/// <summary>
		/// When credentials exist and ForceEdit is off, it skips the screen: it fakes an OK result
		/// and feeds it to OnActivityResult, so the same path as a real logon runs. Example: a
		/// stored account with ForceEdit false goes straight to Authenticate; with ForceEdit true
		/// the form opens with the passed _ad.
		/// </summary>
		private void ShowLogon(FrameWork.AuthenticationData _ad, LogonActions.LogonExtra _extra)
		{
			PlayChessApp playChessApp = (PlayChessApp) (ChessAppInst.Current);
			CBAccountsManager accountsManager = playChessApp.CBAccountsManager;
			AuthenticationData authenticationData = _ad;

			if (_ad == null)
			{
				authenticationData = accountsManager.AuthenticationData;
			}

			if (!_extra.ForceEdit && authenticationData != null)
			{
				Android.Content.Intent intent_results = LogonActivity.FakeResults<LogonActions.LogonExtra>(authenticationData, _extra);
				this.OnActivityResult(REQ_LOGON, (int) CBGuiResult.OK, intent_results);
				return;
			}
			LogonActivity.StartForResult<LogonActions.LogonExtra>(this.m_host, REQ_LOGON, _ad, _extra);
		}

		/// <summary>
		/// Unpacks a TAsyncResult whose Result pairs an Android result with credentials; any other
		/// IAsyncResult type throws InvalidCastException on the cast.
		/// </summary>
		private Android.App.Result GetLobbyResult(IAsyncResult _asyncResult, out AuthenticationData _ad)
		{
			TAsyncResult<Pair<Android.App.Result, AuthenticationData>> tAsyncResult = (TAsyncResult<Pair<Android.App.Result, AuthenticationData>>)_asyncResult;
			_ad = tAsyncResult.Result.Second;

			return tAsyncResult.Result.First;
		}
	}
}
