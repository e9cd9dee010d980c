/*
 * Shows the dashboard's Play, Watch and Accounts actions and runs the logon-then-lobby flow behind
 * Play and Watch. Play and Watch check the connection, then ask LogonActions for a lobby manager
 * under a logon request code. OnActivityResult turns a successful logon into starting the
 * challenges or broadcasts activity under a second code. When either of those activities returns,
 * the app's lobby session is ended. On a fresh creation, if the app already holds a lobby manager,
 * the action matching that manager's play mode is posted to run again.
 */
#region

using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork;
using FrameWork;
using FrameWork.SSubFrmwrk;
using Debug = System.Diagnostics.Debug;

#endregion

namespace PlayChess
{
	public class MainPlayChessDashFragment : MainDashFragment
	{
		#region Member Variables

		#region Request Codes

		/// <summary>
		/// The first two codes mark the activities started after logon and the last two mark the
		/// logon requests. OnActivityResult switches on all four.
		/// </summary>
		private const int RC_PLAY_CHESS = 1;
		private const int RC_BRDCST = 2;
		private const int RC_LOGIN_PLAY = 3;
		private const int RC_LOGIN_BRDCST = 4;

		#endregion

		/// <summary>
		/// Built with this fragment; OnActivityResult passes it every request code not listed
		/// above.
		/// </summary>
		private readonly LogonActions m_pActions;

		#endregion

		#region Construction

		public MainPlayChessDashFragment()
		{
			this.m_pActions = new LogonActions(this);
		}

		#endregion

		#region Misc Implementation

		/// <summary>
		/// The fragment's own three actions come first, then the base class's actions. Because this
		/// is an iterator, Context is read only when the sequence is enumerated, not when
		/// GetActions is called.
		/// </summary>
		protected override IEnumerable<IUIAction> GetActions()
		{
			yield return new ActionUIAction(
				this.Context.GetString(Resource.String.Action_Play),
				Resource.Drawable.Action_Start, OnPlayClicked);
			yield return new ActionUIAction(
				this.Context.GetString(Resource.String.action_watch),
				Resource.Drawable.Action_Watch, OnBrdcstsClicked);
			yield return new ActionUIAction(
				this.Context.GetString(Resource.String.menu_accounts),
				Resource.Drawable.ACTION_ACCOUNTS, OnAccountsClicked);

			foreach (IUIAction act in base.GetActions())
				yield return act;
		}

		[Handler(Resource.Id.Action_Brdcsts)]
		void Btn_Brdcsts()
		{
			if (!UIConnectionChecker.PreCheckConnection(this.Context))
				return;

			// Watching asks for the lobby with RC_LOGIN_BRDCST, so its result lands in
			// HandleBrdcstAccounts, not in RC_BRDCST.
			this.m_pActions.GetLobbyManager(RC_LOGIN_BRDCST, false, false);
		}

		void Btn_Accounts()
		{
			if (!UIConnectionChecker.PreCheckConnection(this.Context))
				return;

			AccountsActivity.StartActivity(this);
		}

		[Handler(Resource.Id.Action_Play)]
		void Btn_Play()
		{
			if (!UIConnectionChecker.PreCheckConnection(this.Context))
				return;

			// Differs from the Watch path only in its request code and the second argument.
			this.m_pActions.GetLobbyManager(RC_LOGIN_PLAY, true, false);
		}

		private void OnPlayClicked(View _v)
		{
			Btn_Play();
		}

		private void OnBrdcstsClicked(View _v)
		{
			Btn_Brdcsts();
		}

		private void OnAccountsClicked(View _v)
		{
			Btn_Accounts();
		}

		#endregion

		#region EventHandling

		#region Override

		/// <summary>
		/// The default case returns early, so base.OnActivityResult sees only the four codes
		/// declared here. Other codes go to LogonActions alone.
		/// </summary>
		public override void OnActivityResult(int requestCode, int resultCode, Intent data)
		{
			switch (requestCode)
			{
				case RC_LOGIN_PLAY:
					if (resultCode == (int)Result.Ok)
						HandlePlayAccounts();
					break;
				case RC_LOGIN_BRDCST:
					if (resultCode == (int)Result.Ok)
						HandleBrdcstAccounts();
					break;
				// The result code is not checked. Leaving the challenges or broadcasts screen by
				// any means, for example with Back giving Canceled, ends the lobby session.
				case RC_PLAY_CHESS:
				case RC_BRDCST:
					(ChessAppInst.Current as PlayChessApp).OnDoneWithLobby();
					break;
				default:
					this.m_pActions.OnActivityResult(requestCode, resultCode, data);
					return;
			}
			base.OnActivityResult(requestCode, resultCode, data);
		}
		
		private void HandleBrdcstAccounts()
		{
			// The activity starts only while the app holds a lobby manager. Otherwise nothing
			// happens and no result comes back.
			if ((ChessAppInst.Current as PlayChessApp).LobbyManager != null)
				BroadCastsActivity.StartForResult(this, RC_BRDCST);
		}

		private void HandlePlayAccounts()
		{
			if ((ChessAppInst.Current as PlayChessApp).LobbyManager != null)
				ChallengesActivity.StartForResult(this, RC_PLAY_CHESS);
		}

		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
			// A restored fragment, for example after rotation, returns here, so the auto-start
			// below runs only on a fresh creation.
			if (savedInstanceState != null)
				return;
			var pApp = (PlayChessApp) ChessAppInst.Current;
			if (pApp.LobbyManager == null)
				return;
			// Post defers the call until after OnCreate returns. A manager in play mode reruns
			// Play; any other mode reruns Watch.
			if (pApp.LobbyManager.AuthenticationData.PlayMode)
				Application.SynchronizationContext.Post(PlayAction, null);
			else
				Application.SynchronizationContext.Post(BrdcstAction, null);
		}

		#endregion

		#endregion

		#region Async Callbacks

		/// <summary>
		/// Callbacks for SynchronizationContext.Post; the state argument is ignored.
		/// </summary>
		private void PlayAction(object o)
		{
			Btn_Play();
		}

		private void BrdcstAction(object o)
		{
			Btn_Brdcsts();
		}

		#endregion
	}
}
