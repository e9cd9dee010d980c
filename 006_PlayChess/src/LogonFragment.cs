/*
 * Form for a user ID and password bound to AuthenticationData. LoadData fills the fields and
 * creates empty data when none was supplied; SaveData writes them back. Logon and cancel use the
 * base editor handlers. The new-account and request-password buttons save the fields and notify
 * the IOnLogonActions listener that LogonActivity sets. Only the request-password path validates
 * first.
 */
using System;
using FrameWork;

using VellaZa.Console.Utils;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Graphics.Drawables;

using VellaZa.MonoDroid.Utils;

namespace PlayChess
{
	[CBFragmentExt(ContentView = "logon", CustomView = "logon_cancel_custom_view")]
	public class LogonFragment : CBEditorFragmentExt<AuthenticationData>
	{
        private IOnLogonActions m_onLogonActions;

		[View("TXT_UID"), Required(MessageID = "MSG_UID_REQUIRED")]
		private EditText m_txtUID;

		[View("TXT_PWD")]
		private EditText m_txtPWD;

		[View("BTN_LOGON")]
		private View m_btnLogon;

		[View("BTN_CANCEL")]
		private View m_btnCancel;

		[View("BTN_NEW_ACCOUNT")]
		private Button m_btnNewAccount;

		[View("BTN_REQUEST_PWD")]
		private Button m_btnRequestPWD;

		public LogonFragment()
		{
		}

        protected override void LoadData()
		{
			base.LoadData();
			AuthenticationData authenticationData = base.Data;
			if (authenticationData == null)
			{
				authenticationData = new AuthenticationData("", "", "");
				base.Data = authenticationData;
			}
			this.m_txtUID.Text = authenticationData.UID;
			this.m_txtPWD.Text = authenticationData.PWD;
		}


		protected override void SaveData()
		{
			AuthenticationData authenticationData = base.Data;
			// The UID is trimmed but the password is kept as typed, so spaces in a password count.
			authenticationData.UID = this.m_txtUID.Text.Trim();
			authenticationData.PWD = this.m_txtPWD.Text;
		}

		protected override void InitControls(View _viwRoot)
		{
			base.InitControls(_viwRoot);
			this.m_btnLogon.Click += new EventHandler(base.OnSaveClick);
			this.m_btnCancel.Click += new EventHandler(base.OnCancelClick);
			this.m_btnNewAccount.Click += new EventHandler(this.OnNewAccountClick);
			this.m_btnRequestPWD.Click += new EventHandler(this.OnRequestPwdClick);
		}

		private void OnRequestPwdClick(object _sender, EventArgs _args)
		{			
			// Validation runs first, so a lost-password request needs a UID that passes the form's
			// checks.
			if(!this.ValidateDataWithUI())
			{
				return;
			}
			this.SaveData();
			IOnLogonActions onLogonActions = this.OnLogonActionsListener;
			if (onLogonActions != null)
			{
				onLogonActions.OnLostPWD(this, base.Data.UID);
			}
		}

		private void OnNewAccountClick(object _sender, EventArgs _args)
		{
			// No validation here, so the UID may be empty; StartNewAccount then keeps the default
			// UID from PrepareNewAccount.
			this.SaveData();
			IOnLogonActions onLogonActions = this.OnLogonActionsListener;
			if (onLogonActions != null)
			{
				onLogonActions.OnNewAccount(this, base.Data.UID);
			}
		}

        public IOnLogonActions OnLogonActionsListener
		{
			get
			{
				return this.m_onLogonActions;
			}
			set
			{
				this.m_onLogonActions = value;
			}
		}
	}
}
