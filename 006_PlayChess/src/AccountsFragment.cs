/*
 * Shows the stored chess accounts in a list and lets the user add an account, edit one, pick one
 * for logon or remove one. Adding or tapping a row starts a logon through LogonActions with a
 * request code. OnActivityResult routes the result by that code. After a successful logon, five
 * lobby requests run at once, and their callbacks share one AccountCallCtx. OnAccountDataFetched
 * runs from the callback that finds the context Complete; it saves the data and then either opens
 * AccountDataActivity or finishes with the lobby. The edit result reaches OnPlayerDataEdit, which
 * sends the changes to the lobby and saves them locally.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork;
using ChessFrameWork.SSubFrmwrk;
using ChessFrameWork.UIControllers;

namespace PlayChess
{
	public class AccountsFragment : Android.Support.V4.App.ListFragment
	{
		/// <summary>
		/// These request codes tell OnActivityResult which started activity a result belongs to;
		/// any other code is passed on to LogonActions.
		/// </summary>
		private const int RQ_Edit_ACCT = 1;
		private const int RQ_NEW_ACCT  = 2;
		private const int RQ_NEW_ACCT_DATA = 3;

		public const string TAG = "AccountsFragment";

		readonly LogonActions m_actLogon;
		private int m_nActionIndex;
		public AccountsFragment() : base()
		{
			// A retained fragment is kept, together with its LogonActions, across configuration
			// changes.
			RetainInstance = true;
			HasOptionsMenu = true;

			m_actLogon = new LogonActions(this);
		}

		[Handler(Resource.Id.idviwAdd)]
		private void OnAdd()
		{
			// Empty authentication data has an empty UID, so OnTouchAcct asks for the default UID
			// and uses the new-account request code.
			OnTouchAcct(new FrameWork.AuthenticationData("", "", ""), false);
		}
		internal void OnItemClicked(int _i, AcctView _viw)
		{
			// The adapter indexer maps the clicked row to its stored authentication data; tapping
			// an existing row always takes the edit path.
			FrameWork.AuthenticationData auth = ((AccountsAdapter)ListAdapter)[_i];
			OnTouchAcct(auth, true);
		}
		private void OnLogonResult(CBGuiResult _result, bool _bEditSelected)
		{
			if (PlayChessApp.CheckKilledInBackround(this))
				return;

			// The list is refreshed for every result, but only an OK result goes on to fetch
			// account data.
			Update();

			PlayChessApp chessApp = (PlayChessApp)ChessAppInst.Current;

			if (_result == CBGuiResult.OK)
			{
				// The progress dialog is kept in the shared context so that whichever callback
				// completes the set can dismiss it.
				AccountCallCtx ctx = new AccountCallCtx() { Dialog = ProgressDialogFragment.Show(this, Resource.String.MSG_ACCT_FETCH_DATA), Edit = _bEditSelected };
				ChessLobbyManager lobMgr = chessApp.LobbyManager;

				// PlayData starts as a record for the logged-on UID with both rank bounds 0; the
				// player-data callback replaces it.
				ctx.PlayData = new ChessCBPlayerData() { UID = lobMgr.AuthenticationData.UID, MaximumRank = 0, MinimumRank = 0 };

				// Each callback stores its own part and then tests Complete, so the order in which
				// the five replies arrive does not matter.
				lobMgr.BeginGetPlayerData(lobMgr.UID, (iar) =>
				{
					ctx.PlayData = lobMgr.EndGetPlayerData(iar);
					if (ctx.Complete)
						OnAccountDataFetched(ctx);
				}, null);
				lobMgr.BeginGetPicture(lobMgr.UID, (iar) =>
				{
					ctx.Picture = lobMgr.EndGetPicture(iar);
					if (ctx.Complete)
						OnAccountDataFetched(ctx);
				}, null);
				lobMgr.BeginGetEloData((iar) =>
				{
					ctx.EloData = lobMgr.EndGetEloData(iar);
					if (ctx.Complete)
						OnAccountDataFetched(ctx);
				}, null);
				lobMgr.BeginGetRankInfo((iar) =>
				{
					ctx.RankInfo = lobMgr.EndGetRankInfo(iar);
					if (ctx.Complete)
						OnAccountDataFetched(ctx);
				}, null);
				lobMgr.BeginGetAccountData((iar) =>
				{
					ctx.PaymentAccount = lobMgr.EndGetAccountData(iar);
					if (ctx.Complete)
						OnAccountDataFetched(ctx);
				}, null);
			}
		}

		private void OnTouchAcct(FrameWork.AuthenticationData _auth, bool _bEditSelected)
		{
			// For example, tapping a row passes true and gives RQ_NEW_ACCT_DATA (3); the Add
			// button passes false and gives RQ_NEW_ACCT (2). A null _auth also counts as the
			// default UID because of the ?. operator.
			int reqCode = _bEditSelected ? RQ_NEW_ACCT_DATA : RQ_NEW_ACCT;
			bool bDefaultUID = string.IsNullOrEmpty(_auth?.UID);
			m_actLogon.GetLobbyManager(reqCode, _auth, false, bDefaultUID);
		}
		public override void OnSaveInstanceState(Bundle outState)
		{
			base.OnSaveInstanceState(outState);
		}
		private void OnAccountDataFetched(AccountCallCtx _ctx)
		{
			// The dialog is dismissed before the Context check so it is not left showing after the
			// fragment detaches; DismissAllowingStateLoss does not fail if state has already been
			// saved.
			_ctx.Dialog.DismissAllowingStateLoss();

			if (Context == null)
				return;

			PlayChessApp chessApp = (PlayChessApp)ChessAppInst.Current;
			ChessLobbyManager lob = chessApp.LobbyManager;

			// The password comes from the lobby's current authentication data and is marked
			// unchanged before the record is saved.
			_ctx.PlayData.PWD = lob.AuthenticationData.PWD;
			_ctx.PlayData.PWDChanged = false;

			chessApp.CBAccountsManager.Save(_ctx.PlayData, _ctx.Picture);

			if (_ctx.Edit)
			{
				AccountDataActivity.StartForResult(this, _ctx, RQ_Edit_ACCT);
			}
			else
			{
				// The post puts SOnDoneWithLobby on the UI message queue, so it runs after this
				// callback returns.
				Application.SynchronizationContext.Post(_sender =>
				{
					PlayChessApp.SOnDoneWithLobby();
				}, null);
			}

			Application.SynchronizationContext.Post(_sender =>
			{
				Update();
			}, null);
		}

		public override void OnActivityResult(int _requestCode, int _resultCode, Intent _data)
		{
			// Edit results are compared as Android Result values; logon results are cast to
			// CBGuiResult instead.
			Result resultCode = (Result)_resultCode;
			switch (_requestCode)
			{
				case RQ_Edit_ACCT:
					OnPlayerDataEdit(resultCode, _data);
					break;
				case RQ_NEW_ACCT_DATA:
					OnLogonResult((CBGuiResult)_resultCode, true);
					break;
				case RQ_NEW_ACCT:
					OnLogonResult((CBGuiResult)_resultCode, false);
					break;
				default:
					// Unknown request codes go to LogonActions first and then to the base class.
					m_actLogon.OnActivityResult(_requestCode, _resultCode, _data);
					base.OnActivityResult(_requestCode, _resultCode, _data);
					break;
			}
		}

		private void OnPlayerDataEdit(Result _resCode, Intent _data)
		{
			if (PlayChessApp.CheckKilledInBackround(this))
				return;

			if (_resCode == Result.Ok)
			{
				ChessCBPlayerData player = AccountDataActivity.GetPlayerData(_data);
				// The password-change flag is read separately from the intent and copied onto the
				// record.
				player.PWDChanged = AccountDataActivity.IsPWDChange(_data);
				byte[] bytPic = AccountDataActivity.GetPicData(_data);

				PlayChessApp chessApp = (PlayChessApp)ChessAppInst.Current;

				ChessLobbyManager lmgr = chessApp.LobbyManager;

				LocalChessPlayerItem playerItem = new LocalChessPlayerItem() { m_aData = player };

				// The lobby's stored password is replaced before the sends below.
				if (player.PWDChanged)
					lmgr.AuthenticationData.PWD = player.PWD;

				lmgr.SetPlayerItem(playerItem);

				lmgr.SendPlayerData();
				lmgr.Send(new CBSetPicture(lmgr.UID, bytPic), 1);

				if (player.PWDChanged)
					lmgr.SendPWDChange();

				chessApp.CBAccountsManager.Save(player, bytPic);

				if (player.PWDChanged)
					Toast.MakeText(Context, Resource.String.MSG_PWD_CHANGE_DONE, ToastLength.Short).Show();
			}
			// The list is refreshed and the lobby released whether or not the edit was accepted.
			Update();
			PlayChessApp.SOnDoneWithLobby();
		}
		internal void ShowItemMenu(int _i, AcctView _viw, View _viwAnchor)
		{
			// ActionIndex remembers the row so the popup menu handlers act on that account.
			ActionIndex = _i;
			PopupCompatUtil.Show(Context, Resource.Menu.accts_cxt, _viwAnchor, this);
		}
		public int ActionIndex { get => m_nActionIndex; set => m_nActionIndex = value; }

		[Prepare(Resource.Id.idmiLogin)]
		void OnPrepareLogin(IMenuItem _mnu)
		{
			// Row 0 shows Login as checked and disabled; every other row has Login enabled.
			_mnu.SetChecked(ActionIndex == 0).SetEnabled(ActionIndex != 0);
		}
		[Handler(Resource.Id.idmiLogin)]
		private void OnLogin()
		{
			CBAccountsManager am = ((PlayChessApp)ChessAppInst.Current).CBAccountsManager;
			FrameWork.AuthenticationData aData = am.GetAuthData(ActionIndex);
			// The account is chosen for logon by its UID, and Update then redraws the list.
			am.SetToLogon(aData.UID);
			Update();
		}
		[Handler(Resource.Id.idmiRemove)]
		private void OnRemove()
		{
			CBAccountsManager am = ((PlayChessApp)ChessAppInst.Current).CBAccountsManager;
			FrameWork.AuthenticationData aData = am.GetAuthData(ActionIndex);
			am.Remove(aData);
			Update();
		}
		private void Update()
		{
			((AccountsAdapter)ListAdapter).NotifyDataSetChanged();
		}
		public override void OnCreateOptionsMenu(IMenu _menu, MenuInflater _infl)
		{
			_infl.Inflate(Resource.Menu.accts_opt, _menu);
		}
		public override bool OnOptionsItemSelected(IMenuItem _item)
		{
			// ItemHandler dispatches by item id to the methods marked [Handler]; if none of them
			// handles the item, the base class gets it.
			return ItemHandler.Handle(this, Context, _item.ItemId) || base.OnOptionsItemSelected(_item);
		}

		public override void OnActivityCreated(Bundle _saved)
		{
			base.OnActivityCreated(_saved);

			PlayChessApp chessApp = (PlayChessApp)ChessAppInst.Current;

			ListAdapter = new AccountsAdapter(chessApp.CBAccountsManager, Activity) { ParentFragment = this };
		}
		public override Android.Views.View OnCreateView(LayoutInflater _infl, ViewGroup _viwParent, Bundle _saved)
		{
			View ret = base.OnCreateView(_infl, _viwParent, _saved);

			Android.Support.V7.App.ActionBar actionBar = ((CBActivityExt)Activity).SupportActionBar;
			actionBar.SetDisplayShowHomeEnabled(true);
			actionBar.SetDisplayHomeAsUpEnabled(true);

			return ret;
		}
	}
}
