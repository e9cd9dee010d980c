/*
 * Shows an account's player summary, Elo data and payment account from an AccountCallCtx, and lets
 * each be edited in its own activity. Clicking a summary view or its button starts that activity
 * with a request code. OnActivityResult merges Ok results back into the context and refreshes the
 * matching view. The context and a password-change flag are kept across re-creation through
 * RetainAttribute keys. Saving copies the shown player data and picture into the context, then
 * FireSave hands them and the flag to the listener.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using VellaZa.MonoDroid.Utils;
using CH=ChessFrameWork;
namespace PlayChess {
	[CBFragmentExt(ContentViewIId=Resource.Layout.account_fragment, 
		    CustomView="ready_cancel_custom_view")]
	public class AccountDataFragment: CBFragmentExt {
		public interface IListener {
			void OnSaveData(object _sender, CH.ChessCBPlayerData _data,
				    byte[] _arrUPic, bool _pwdChanged);
		}

		public const string PARAM_PWD_CHANGE = "PWDCHNG";
		public static string TAG = A.X.APC;


		/// <summary>
		/// These request codes route results in OnActivityResult; any other code goes to the base
		/// class.
		/// </summary>
		const int PER_INFO_PIC = 1;
		const int ELO_INFO = 2;
		const int PAYMENT_INFO = 3;
		const string PARAM_CTX="AccountCallCtx";

		public AccountDataFragment() {
		}

		[RetainAttribute(PARAM_CTX)]
		AccountCallCtx Data {
			get { return data; }
			set { data = value; }
		}
		private AccountCallCtx data;
		/// <summary>
		/// Once a player-data edit sets this flag it stays true, even if later edits report no
		/// change, so one password change is still reported on save.
		/// </summary>
		[RetainAttribute(PARAM_PWD_CHANGE)]
		private bool pwdChanging=false;
		[View(Resource.Id.ITM_ACCOUNT_INFO)] 
		private PlayerDataShortView viwAccountInfo;
		[View(Resource.Id.BTN_ACCOUNT_INFO)]
		private ImageButton btnAccountInfo;

		[View(Resource.Id.BTN_SAVE)]
		private View btnSave;
		[View(Resource.Id.BTN_CANCEL)]
		private View btnCancel;
		[View(Resource.Id.ITM_ELO)]
		private EloDataShortView viwElodata;
		[View(Resource.Id.ITM_ACCOUNT_PAYMENT)]
		private PaymentAccountShortView viwAccountPayment;
		[View(Resource.Id.BTN_ACCOUNT_PAYMENT)]
		private ImageButton btnAccountPayment;
		[View(Resource.Id.BTN_ELO_DATA)]
		private ImageButton btnElo;
		protected override void InitControls(Android.Views.View _viwRoot) {
			base.InitControls(_viwRoot);
			btnAccountInfo.Click += OnBtnPlayerInfo_Click;	    
			btnElo.Click += OnBtnElo_Click;
			viwElodata.Click += OnBtnElo_Click;
			viwAccountInfo.Click += OnBtnPlayerInfo_Click; 
			btnAccountPayment.Click += OnBtnAccountPayment_Click;
			viwAccountPayment.Click += OnBtnAccountPayment_Click;
			btnSave.Click +=  base.OnSaveClick;
			btnCancel.Click += base.OnCancelClick;
		}


		private void OnBtnElo_Click (object _sender, EventArgs _e) {
			CH.EloResultData eloData=Data.EloData;
			var rankData=Data.RankInfo;
			EloDataActivity.StartActivityForResult (
				    this, ELO_INFO, eloData, rankData);
		}
		/// <summary>
		/// The editor receives what the summary view currently shows, not Data, so earlier edits
		/// that have not been saved carry over.
		/// </summary>
		private void OnBtnPlayerInfo_Click(object _sender, EventArgs _e) {
			var pd=new CH.ChessPlayerItem();
			pd.m_bPicture = viwAccountInfo.Picture;
			pd.m_aData = viwAccountInfo.PlayerData;
			PlayerDataEditActivity.StartForResult(this, PER_INFO_PIC, pd, false);
		}

		private void OnBtnAccountPayment_Click(object _sender, EventArgs _e) {
			CH.CBPaymentAccountData payAccount=Data.PaymentAccount;
			PaymentAccountActivity.StartActivityForResult(
				    this, PAYMENT_INFO, payAccount);
		}

		/// <summary>
		/// Stores a returned payment account and refreshes its view; a null result leaves
		/// everything unchanged. If the mobile expiry date is after today, UnGuest is applied to
		/// the value read from Data.PlayData, and that value is then assigned back.
		/// </summary>
		private void CancelPaymentAccount (CH.CBPaymentAccountData _data) {
			if(_data != null) {
				Data.PaymentAccount = _data;
				RefreshPaymentAccountState ();
				if(_data.MobileExpiry > FrameWork.CBDate.Today()) {
					var playData=Data.PlayData;
					playData.UnGuest();
					Data.PlayData=playData;
				}
			}
		}


		public override void OnActivityResult(int _requestCode, int _resultCode, 
			    Intent _data) {
			// Results that are not Ok are dropped for every request code, including codes the base
			// class would otherwise handle.
			if (_resultCode != (int)Result.Ok)
				return;
			switch (_requestCode) {
			case PER_INFO_PIC:
			{
				var item=PlayerDataEditActivity.GetData(_data);
				// A null item means nothing came back, so the context is left as it was.
				if(item == null)
					return;
				Data.Picture = item.m_bPicture;
				// An item whose data is not a ChessCBPlayerData becomes null through the as cast.
				Data.PlayData =
				item.m_aData as CH.ChessCBPlayerData;
				if(!pwdChanging)
					pwdChanging = PlayerDataEditActivity.IsPWDChanged(_data);
				viwAccountInfo.Set((CH.ChessCBPlayerData)item.m_aData, item.m_bPicture);
			}
				break;
			case PAYMENT_INFO:
				CancelPaymentAccount(PaymentAccountActivity.
					    GetData(_data));
				break;
			// The Elo screen returns nothing to merge.
			case ELO_INFO:
				break;
			default:
				base.OnActivityResult(_requestCode, _resultCode, _data);
				break;
			}
		}
		protected override void LoadData() {
			var pdPlay=Data.PlayData;
			var pic=Data.Picture;
			viwAccountInfo.Set(pdPlay, pic);
			var eloData=Data.EloData;
			viwElodata.EloData = eloData; 
			RefreshPaymentAccountState ();
		}

		private void RefreshPaymentAccountState () {
			var payData=Data.PaymentAccount;
			viwAccountPayment.PaymentAccountData = payData;
		}
		/// <summary>
		/// Reads back from the summary view, which holds the latest edited player data and picture.
		/// </summary>
		protected override void SaveData() {
			Data.Picture = viwAccountInfo.Picture;
			Data.PlayData = viwAccountInfo.PlayerData as CH.ChessCBPlayerData;
		}
		/// <summary>
		/// The host AccountDataActivity sets the listener in its InitControls; without a listener,
		/// a save reaches no one.
		/// </summary>
		protected override void FireSave() {
			if(Listener == null)
				return;
			Listener.OnSaveData(this, Data.PlayData, Data.Picture, pwdChanging);
		}
		public static Android.Support.V4.App.Fragment Create(AccountCallCtx _accData) {
			Bundle args=new Bundle ();
			// The context is stored under PARAM_CTX, the same key the Data property is retained
			// under.
			args.PutDataBufferSerializable(PARAM_CTX, _accData);
			return new AccountDataFragment {
			   Arguments = args
			};
		}
		public IListener Listener {
			get { return listener; }
			set { listener = value; }
		}
		private IListener listener;
	}
}
