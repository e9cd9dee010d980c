// Stand-in for the chess lobby server (lobby.example:4502), which is not this project's code and
// is not rebuilt. It listens on 127.0.0.1:4502 and does, between the clients connected to it, what
// the client code asks of its lobby: accounts, player and game lists, challenges, games, watching,
// ratings and the account's subscription (always unpaid unless a test marks it paid). It speaks
// through the project's own FrameWork and ChessFramework message classes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using FrameWork;
using ChessFrameWork;

namespace LobbyServer
{
	/// <summary>
	/// The lobby. One thread accepts connections and one thread per client reads its messages;
	/// every message is handled under one lock and printed as one line.
	/// </summary>
	public class ChessLobbyServer
	{
		public const int PORT = 4502;
		/// <summary>
		/// Every client starts in the playing group; watching clients change to the broadcast group.
		/// </summary>
		public const int PLAY_GROUP = 1;
		public const int BROADCAST_GROUP = 2;
		/// <summary>
		/// Logon modes of LogonData (the client's AuthenticationData.m_nMode).
		/// </summary>
		const int LOGON_NEWACCOUNT = 2;
		const int LOGON_LOSTPASSWORD = 5;

		readonly object m_lock = new object();
		readonly LobbyAccounts m_accounts;
		readonly TextWriter m_log;
		readonly Dictionary<int, LobbyClient> m_clients = new Dictionary<int, LobbyClient>();
		readonly List<LobbyGame> m_games = new List<LobbyGame>();
		/// <summary>
		/// Open challenges and seeks, as their challengers sent them.
		/// </summary>
		readonly List<ChallengeItem> m_challenges = new List<ChallengeItem>();
		readonly Random m_random = new Random();
		TcpListener m_listener;
		Thread m_acceptThread;
		// 0 is no one and 1 the server, so client ids start at 2.
		int m_nNextId = 2;
		int m_nNextGameId = 1;

		public ChessLobbyServer(string _strAccountsFile, TextWriter _log)
		{
			m_accounts = new LobbyAccounts(_strAccountsFile);
			m_log = _log;
		}

		#region Start and stop

		public void Start()
		{
			m_listener = new TcpListener(IPAddress.Loopback, PORT);
			m_listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
			m_listener.Start();
			m_acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "lobby accept" };
			m_acceptThread.Start();
		}

		/// <summary>
		/// Closes the listener and every connection and waits for their threads, at most
		/// _nTimeoutMs each; returns false when one did not end in time.
		/// </summary>
		public bool Stop(int _nTimeoutMs = 5000)
		{
			m_listener?.Stop();
			bool bEnded = m_acceptThread == null || m_acceptThread.Join(_nTimeoutMs);
			List<LobbyClient> clients;
			lock (m_lock)
			{
				clients = m_clients.Values.ToList();
			}
			foreach (LobbyClient c in clients)
			{
				c.Close();
			}
			foreach (LobbyClient c in clients)
			{
				bEnded &= c.m_thread.Join(_nTimeoutMs);
			}
			return bEnded;
		}

		/// <summary>
		/// Marks an account's subscription paid for _nMonths from today. The billing stand-in
		/// answers every purchase as not paid, so only a test's own call gets here.
		/// </summary>
		public bool MarkPaid(string _strUID, int _nMonths)
		{
			lock (m_lock)
			{
				LobbyAccount acc = m_accounts.Find(_strUID);
				if (acc == null)
					return false;
				DateTime dtUntil = DateTime.Today.AddMonths(_nMonths);
				acc.m_dPaidUntil = new CBDate(dtUntil.Year, dtUntil.Month, dtUntil.Day);
				acc.m_dLastPayment = CBDate.Today();
				return true;
			}
		}

		public bool IsLoggedOn(string _strUID)
		{
			lock (m_lock)
			{
				return LoggedOn.Any(c => c.m_strName.Equals(_strUID, StringComparison.InvariantCultureIgnoreCase));
			}
		}

		/// <summary>
		/// Closes a logged-on user's connection as a lost link does; the user may log on again.
		/// </summary>
		public bool Drop(string _strUID)
		{
			lock (m_lock)
			{
				LobbyClient c = LoggedOn.FirstOrDefault(o => o.m_strName.Equals(_strUID, StringComparison.InvariantCultureIgnoreCase));
				if (c == null)
					return false;
				Leave(c);
				m_log.WriteLine(c + " dropped");
				return true;
			}
		}

		void AcceptLoop()
		{
			while (true)
			{
				TcpClient tcp;
				try
				{
					tcp = m_listener.AcceptTcpClient();
				}
				catch (Exception ex) when (ex is SocketException || ex is ObjectDisposedException || ex is InvalidOperationException)
				{
					return;
				}
				lock (m_lock)
				{
					LobbyClient c = new LobbyClient(m_nNextId++, tcp);
					c.m_thread = new Thread(() => ReadLoop(c)) { IsBackground = true, Name = "lobby client " + c.m_nId };
					m_clients.Add(c.m_nId, c);
					c.m_thread.Start();
				}
			}
		}

		void ReadLoop(LobbyClient _c)
		{
			try
			{
				CSocketsMessage msg;
				while ((msg = CSocketsMessage.ReadFrame(_c.Stream)) != null)
				{
					lock (m_lock)
					{
						Handle(_c, msg);
					}
				}
			}
			catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
			{
			}
			lock (m_lock)
			{
				Leave(_c);
			}
		}

		#endregion

		#region Dispatch

		void Handle(LobbyClient _c, CSocketsMessage _msg)
		{
			SocketsMessageType eType = (SocketsMessageType)_msg.GetSType();
			string strWhat = eType == SocketsMessageType.USER ? "USER/" + (UserDataMsgType)_msg.GetUserType() : eType.ToString();
			string strDone;
			try
			{
				strDone = Dispatch(_c, _msg);
			}
			catch (Exception ex)
			{
				strDone = "failed: " + ex.Message;
			}
			m_log.WriteLine(_c + " " + strWhat + " -> " + _msg.GetIdReceiver() + ": " + strDone);
		}

		string Dispatch(LobbyClient _c, CSocketsMessage _msg)
		{
			SocketsMessageType eType = (SocketsMessageType)_msg.GetSType();
			switch (eType)
			{
				case SocketsMessageType.LOGON:
					return OnLogon(_c, LogonData.FromSocketsMessage(_msg));
				case SocketsMessageType.LOGOFF:
					Leave(_c);
					return "logged off";
				case SocketsMessageType.QUERY_SERVERALIVE:
					_c.Send(new CSocketsMessage(SocketsMessageType.SERVER_ISALIVE, 1, _c.m_nId));
					return "alive";
				case SocketsMessageType.NEWACCOUNTDATA:
					return OnNewAccountData(_c, new ChessCBPlayerData(_msg));
			}
			if (!_c.m_bLoggedOn)
			{
				return "ignored before log-on";
			}
			switch (eType)
			{
				case SocketsMessageType.PASSWORD_CHANGE:
					return OnPasswordChange(_c, _msg);
				case SocketsMessageType.REQUESTCLIENTDATA:
					return OnRequestPlayerData(_c, _msg);
				case SocketsMessageType.CLIENTDATA:
					return OnPlayerData(_c, new ChessCBPlayerData(_msg));
				case SocketsMessageType.RANKINFO:
					return OnRankInfo(_c, _msg);
				case SocketsMessageType.CLIENTDATACHANGE:
					return OnClientDataChange(_c, _msg);
				case SocketsMessageType.CHANGEGROUP:
					JoinGroup(_c, _msg.GetIntVal());
					return "now in group " + _c.m_nGroup;
				case SocketsMessageType.LISTUPDATECHANGE:
					return "list taken";
				case SocketsMessageType.CHAT:
					return OnChat(_c, _msg);
				case SocketsMessageType.USER:
					return _msg.GetIdReceiver() > 1 ? OnUserToClient(_c, _msg) : OnUserToServer(_c, _msg);
			}
			return "not handled";
		}

		string OnUserToServer(LobbyClient _c, CSocketsMessage _msg)
		{
			switch ((UserDataMsgType)_msg.GetUserType())
			{
				case UserDataMsgType.CHALLENGE:
					return OnChallenge(_c, null, _msg);
				case UserDataMsgType.FORMULA:
					return "formula noted";
				case UserDataMsgType.REQUESTGAMELIST:
					return SendGameList(_c, _msg.GetIntVal());
				case UserDataMsgType.GAMESTATUS:
					return OnWatcherStatus(_c, new CBGameStatusChange(_msg));
				case UserDataMsgType.FOLLOW:
					_c.m_nFollow = _msg.ReadSingleValue();
					_c.m_idFollowedGame = 0;
					return Follow(_c);
				case UserDataMsgType.STOPFOLLOW:
					_c.m_nFollow = -1;
					return "follows no one";
				case UserDataMsgType.GETPICTURE:
					return OnGetPicture(_c, _msg);
				case UserDataMsgType.SETPICTURE:
					return OnSetPicture(_c, new CBSetPicture(_msg));
				case UserDataMsgType.REQUEST_ELODATA:
					return OnRequestEloData(_c, _msg);
				case UserDataMsgType.PAYMENTS_REQUESTACCOUNT:
					return OnRequestAccountData(_c, _msg);
				case UserDataMsgType.PLAYEREVALUATION:
					return OnApplause(_c, _msg);
			}
			return "not handled";
		}

		/// <summary>
		/// A message from one player to another: relayed, and what it tells of a game is applied.
		/// </summary>
		string OnUserToClient(LobbyClient _c, CSocketsMessage _msg)
		{
			LobbyClient to = FindClient(_msg.GetIdReceiver());
			_msg.SetIdSender(_c.m_nId);
			switch ((UserDataMsgType)_msg.GetUserType())
			{
				case UserDataMsgType.CHALLENGE:
					return OnChallenge(_c, to, _msg);
				case UserDataMsgType.SESSIONACTION:
					return OnMove(_c, to, _msg);
				case UserDataMsgType.GAMESTATUS:
					return OnPlayerStatus(_c, to, _msg);
			}
			return Relay(_msg, to);
		}

		string Relay(CSocketsMessage _msg, LobbyClient _to)
		{
			if (_to == null)
				return "receiver is not logged on";
			_to.Send(_msg);
			return "to " + _to;
		}

		LobbyClient FindClient(int _nId)
		{
			LobbyClient c;
			return m_clients.TryGetValue(_nId, out c) && c.m_bLoggedOn ? c : null;
		}

		IEnumerable<LobbyClient> LoggedOn { get { return m_clients.Values.Where(c => c.m_bLoggedOn); } }

		#endregion

		#region Accounts

		string OnLogon(LobbyClient _c, LogonData _logon)
		{
			LogonData aCheck = new LogonData(_logon.m_strName, _logon.m_strPwd, _logon.m_nMode);
			aCheck.FillCheckSum();
			if (aCheck.m_nCheckSum != _logon.m_nCheckSum)
			{
				_c.Send(new CSocketsMessage(SocketsMessageType.ACCESS_DENIED, 1, 0));
				return "wrong checksum: access denied";
			}
			if (_c.m_bLoggedOn)
			{
				return "already logged on here";
			}
			LobbyAccount acc = m_accounts.Find(_logon.m_strName);
			if (_logon.m_nMode == LOGON_NEWACCOUNT)
			{
				NewAccount eAnswer = acc != null ? NewAccount.USER_EXISTS : _logon.m_strName.Length < 2 ? NewAccount.FAILURE : NewAccount.WAITFORDATA;
				if (eAnswer == NewAccount.WAITFORDATA)
				{
					_c.m_strNewUID = _logon.m_strName;
					_c.m_strNewPassword = _logon.m_strPwd;
				}
				SendNewAccountAnswer(_c, eAnswer);
				return "new account " + _logon.m_strName + ": " + eAnswer;
			}
			if (_logon.m_nMode == LOGON_LOSTPASSWORD)
			{
				// The e-mail travels in the password's place. The answer does not tell whether a
				// mail went out.
				string strDone = "no mail: no account " + _logon.m_strName + " with e-mail " + _logon.m_strPwd;
				if (acc != null && acc.m_strEMail.Length > 0 && acc.m_strEMail.Equals(_logon.m_strPwd, StringComparison.InvariantCultureIgnoreCase))
				{
					m_log.WriteLine("MAIL to " + acc.m_strEMail + ": the password of " + acc.m_strUID + " is " + acc.m_strPassword);
					strDone = "password mailed to " + acc.m_strEMail;
				}
				CSocketsMessage aSent = new CSocketsMessage(SocketsMessageType.PASSWORD_RESETEMAILSENT, 1, 0);
				aSent.GetPDataBuf().WriteString("A mail with the password was sent to the e-mail address of " + _logon.m_strName + ".");
				_c.Send(aSent);
				return strDone;
			}
			if (_logon.m_strName.Length > 0)
			{
				if (acc == null || acc.m_strPassword != _logon.m_strPwd)
				{
					_c.Send(new CSocketsMessage(SocketsMessageType.INVALIDPASSWORD, 1, 0));
					return acc == null ? "unknown user id" : "wrong password";
				}
				if (LoggedOn.Any(o => o.m_account == acc))
				{
					_c.Send(new CSocketsMessage(SocketsMessageType.ALREADYLOGGEDON, 1, 0));
					return acc.m_strUID + " is already logged on";
				}
			}
			_c.m_account = acc;
			_c.m_strName = acc != null ? acc.m_strUID : "Guest" + _c.m_nId;
			_c.m_bLoggedOn = true;
			_c.m_eStatus = (int)CPlayerStatus.Status.PS_STANDING;
			YourIdData aId = new YourIdData()
			{
				m_nId = _c.m_nId,
				m_nRank = _c.GetCompressedRank(),
				m_nMinutesFromUTC = (int)TimeZoneInfo.Local.GetUtcOffset(DateTime.Now).TotalMinutes,
				m_nIdDefaultGroup = PLAY_GROUP,
				m_nIdBroadcastGroup = BROADCAST_GROUP,
				m_nIdDefaultPlayingGroup = PLAY_GROUP,
				m_aDailyResources = acc != null ? acc.GetDailyResources() : new DailyResources()
			};
			CSocketsMessage aYourId = new CSocketsMessage(SocketsMessageType.YOURID, 1, _c.m_nId);
			aId.WriteToDataBuffer(aYourId.GetPDataBuf());
			_c.Send(aYourId);
			string strExpiry = "";
			if (acc != null)
			{
				CBDate dSoon = new CBDate(DateTime.Today.AddDays(7).Year, DateTime.Today.AddDays(7).Month, DateTime.Today.AddDays(7).Day);
				if (acc.m_dPaidUntil < CBDate.Today())
				{
					_c.Send(new CSocketsMessage(SocketsMessageType.ACCOUNTEXPIRED, 1, _c.m_nId));
					strExpiry = ", account expired";
				}
				else if (acc.m_dPaidUntil < dSoon)
				{
					_c.Send(new CSocketsMessage(SocketsMessageType.ACCOUNTEXPIRES_SOON, 1, _c.m_nId));
					strExpiry = ", account expires soon";
				}
			}
			JoinGroup(_c, PLAY_GROUP);
			return "logged on " + (acc != null ? "as " + acc.m_strUID : "as guest") + strExpiry;
		}

		void SendNewAccountAnswer(LobbyClient _c, NewAccount _eAnswer)
		{
			CSocketsMessage aMsg = new CSocketsMessage(SocketsMessageType.NEWACCOUNT, 1, 0);
			aMsg.SetIntVal((int)_eAnswer);
			_c.Send(aMsg);
		}

		/// <summary>
		/// The data of the account asked for at log-on (mode 2); the account is created with the
		/// password of that request and the data's e-mail.
		/// </summary>
		string OnNewAccountData(LobbyClient _c, ChessCBPlayerData _data)
		{
			if (_c.m_strNewUID == null || !_c.m_strNewUID.Equals(_data.UID, StringComparison.InvariantCultureIgnoreCase))
			{
				SendNewAccountAnswer(_c, NewAccount.FAILURE);
				return "no new account asked for " + _data.UID;
			}
			if (m_accounts.Find(_data.UID) != null)
			{
				SendNewAccountAnswer(_c, NewAccount.USER_EXISTS);
				return _data.UID + " is taken";
			}
			LobbyAccount acc = m_accounts.Add(_c.m_strNewUID, _c.m_strNewPassword, _data.m_sEmail);
			_c.m_strNewUID = null;
			StorePlayerData(acc, _data);
			SendNewAccountAnswer(_c, NewAccount.SUCCESS);
			return "account " + acc.m_strUID + " created";
		}

		string OnPasswordChange(LobbyClient _c, CSocketsMessage _msg)
		{
			AuthenticationData aAuth = new AuthenticationData();
			aAuth.ReadFromDataBuffer(_msg.GetRewindDataBuf());
			if (_c.IsGuest || !_c.m_account.m_strUID.Equals(aAuth.UID, StringComparison.InvariantCultureIgnoreCase))
				return "not the own account";
			_c.m_account.m_strPassword = aAuth.PWD;
			m_accounts.Save();
			return "password of " + _c.m_account.m_strUID + " changed";
		}

		/// <summary>
		/// Player data is kept as the client sent it, but without the password and with the Elo
		/// ratings the server keeps.
		/// </summary>
		void StorePlayerData(LobbyAccount _acc, ChessCBPlayerData _data)
		{
			_data.PWD = "";
			_data.m_aEloRating = _acc.m_aData.m_aEloRating;
			_acc.m_aData = _data;
		}

		string OnPlayerData(LobbyClient _c, ChessCBPlayerData _data)
		{
			if (_c.IsGuest || !_c.m_account.m_strUID.Equals(_data.UID, StringComparison.InvariantCultureIgnoreCase))
				return "not the own account";
			StorePlayerData(_c.m_account, _data);
			return "player data of " + _data.UID + " kept";
		}

		string OnRequestPlayerData(LobbyClient _c, CSocketsMessage _msg)
		{
			string strUID = _msg.GetRewindDataBuf().ReadString();
			LobbyAccount acc = m_accounts.Find(strUID);
			if (acc == null)
				return "no account " + strUID;
			CSocketsMessage aMsg = acc.m_aData.GetSocketsMessage(SocketsMessageType.PLAYERDATA);
			aMsg.SetUserType(_msg.GetUserType());
			aMsg.Address(1, _c.m_nId);
			_c.Send(aMsg);
			return "player data of " + acc.m_strUID;
		}

		string OnGetPicture(LobbyClient _c, CSocketsMessage _msg)
		{
			string strUID = _msg.GetRewindDataBuf().ReadString();
			LobbyAccount acc = m_accounts.Find(strUID);
			CSocketsMessage aMsg = new CBSetPicture(strUID, acc?.m_aPicture).GetSocketsMessage();
			aMsg.SetUserType(_msg.GetUserType());
			aMsg.Address(1, _c.m_nId);
			_c.Send(aMsg);
			return "picture of " + strUID + ": " + (acc?.m_aPicture?.Length ?? 0) + " bytes";
		}

		string OnSetPicture(LobbyClient _c, CBSetPicture _pic)
		{
			if (_c.IsGuest || !_c.m_account.m_strUID.Equals(_pic.UID, StringComparison.InvariantCultureIgnoreCase))
				return "not the own account";
			_c.m_account.m_aPicture = _pic.GetData();
			return "picture of " + _pic.UID + " kept";
		}

		string OnRequestEloData(LobbyClient _c, CSocketsMessage _msg)
		{
			string strUID = _msg.GetRewindDataBuf().ReadString();
			LobbyAccount acc = m_accounts.Find(strUID);
			CSocketsMessage aMsg = (acc != null ? acc.m_aElo : new EloResultData()).GetSocketsMessage();
			aMsg.SetUserType(_msg.GetUserType());
			aMsg.Address(1, _c.m_nId);
			_c.Send(aMsg);
			return "Elo data of " + strUID;
		}

		string OnRequestAccountData(LobbyClient _c, CSocketsMessage _msg)
		{
			LobbyAccount acc = m_accounts.Find(_msg.GetRewindDataBuf().ReadString());
			if (acc == null || acc != _c.m_account)
				return "not the own account";
			CSocketsMessage aMsg = acc.GetPaymentAccountData().GetSocketsMessage();
			aMsg.SetUserType(_msg.GetUserType());
			aMsg.Address(1, _c.m_nId);
			_c.Send(aMsg);
			return "account data of " + acc.m_strUID + ", paid until " + acc.m_dPaidUntil.ToLocalizedString();
		}

		string OnRankInfo(LobbyClient _c, CSocketsMessage _msg)
		{
			LobbyAccount acc = m_accounts.Find(_msg.GetRewindDataBuf().ReadString());
			if (acc == null)
				return "no account";
			int nTypes = (int)EloConsts.ELOREPORT_TYPE_NB;
			int[] anGames = new int[nTypes];
			int[] anElo = new int[nTypes];
			for (int i = 0; i < nTypes; i++)
			{
				RatingType eType = acc.m_aElo.GetRatingTypeOfIndex(i);
				anGames[i] = acc.m_aElo.CountGamesOfType(eType);
				anElo[i] = acc.GetElo(eType);
			}
			CSocketsMessage aMsg = new RankInfoData((PlayerRankType)acc.m_aRank.m_nRank, LoggedOn.Count(), anGames, anElo).GetSocketsMessage();
			aMsg.SetSType(SocketsMessageType.PLAYERRANKINFO);
			aMsg.SetUserType(_msg.GetUserType());
			aMsg.Address(1, _c.m_nId);
			_c.Send(aMsg);
			return "rank of " + acc.m_strUID;
		}

		/// <summary>
		/// Applause for a player: the sender's daily points pay for it.
		/// </summary>
		string OnApplause(LobbyClient _c, CSocketsMessage _msg)
		{
			ReceivedEvaluation aEval = new ReceivedEvaluation();
			aEval.ReadFromDataBuffer(_msg.GetRewindDataBuf());
			LobbyAccount acc = m_accounts.Find(aEval.Name);
			if (acc == null || _c.IsGuest || acc == _c.m_account)
				return "no applause for " + aEval.Name;
			if (!_c.m_account.SpendApplause(aEval.NGameApplause))
				return "no applause points left";
			acc.m_aData.m_aEvaluationResults.m_nGameApplause += aEval.NGameApplause;
			return aEval.NGameApplause + " applause for " + acc.m_strUID;
		}

		/// <summary>
		/// PlayerEvaluation as the server reads it: with the name of the player applauded.
		/// </summary>
		class ReceivedEvaluation : PlayerEvaluation
		{
			public ReceivedEvaluation() : base("")
			{
			}

			public string Name { get { return m_strName; } }
		}

		void Leave(LobbyClient _c)
		{
			if (_c.m_bGone)
				return;
			_c.m_bGone = true;
			_c.Close();
			m_clients.Remove(_c.m_nId);
			if (!_c.m_bLoggedOn)
				return;
			_c.m_bLoggedOn = false;
			LeaveGroup(_c);
			m_challenges.RemoveAll(ch => ch.ChallengerId == _c.m_nId || ch.ToBeChallengedId == _c.m_nId);
			foreach (LobbyGame g in m_games.ToList())
			{
				g.m_watchers.Remove(_c);
				// A running game whose players both left is aborted.
				if (g.HasPlayer(_c) && !g.Finished && g.Opponent(_c).m_bGone)
				{
					EndGame(g, GameResult.LINE);
				}
			}
			RemoveLeftGames();
			foreach (LobbyClient follower in LoggedOn.Where(f => f.m_nFollow == _c.m_nId))
			{
				follower.m_nFollow = -1;
				SendFollowEvent(follower, new CBFollowData(0, FollowEventType.FOLLOWEVENT_LOGOFF), null);
			}
		}

		#endregion

		#region Groups and players

		void LeaveGroup(LobbyClient _c)
		{
			foreach (LobbyClient other in LoggedOn.Where(o => o != _c && o.m_nGroup == _c.m_nGroup))
			{
				CSocketsMessage aMsg = new CSocketsMessage(SocketsMessageType.GAMECLIENTSTART, 1, other.m_nId);
				aMsg.SetIntVal(_c.m_nGroup);
				aMsg.GetPDataBuf().WriteInt(1);
				aMsg.GetPDataBuf().WriteInt(_c.m_nId);
				other.Send(aMsg);
			}
		}

		/// <summary>
		/// The client gets the player list of its new group, and the group's players get the client.
		/// </summary>
		void JoinGroup(LobbyClient _c, int _nGroup)
		{
			if (_c.m_nGroup != 0)
			{
				LeaveGroup(_c);
			}
			_c.m_nGroup = _nGroup;
			List<LobbyClient> members = LoggedOn.Where(o => o.m_nGroup == _nGroup).ToList();
			CSocketsMessage aList = new CSocketsMessage(SocketsMessageType.GAMEVIEW, 1, _c.m_nId);
			aList.SetIntVal(_nGroup);
			aList.GetPDataBuf().WriteInt(members.Count);
			foreach (LobbyClient m in members)
			{
				m.GetClientData().WriteToDataBuffer(aList.GetPDataBuf());
			}
			_c.Send(aList);
			foreach (LobbyClient other in members.Where(o => o != _c))
			{
				CSocketsMessage aAdd = new CSocketsMessage(SocketsMessageType.GAMEINVITE, 1, other.m_nId);
				aAdd.SetIntVal(_nGroup);
				aAdd.GetPDataBuf().WriteInt(1);
				_c.GetClientData().WriteToDataBuffer(aAdd.GetPDataBuf());
				aAdd.GetPDataBuf().WriteBool(false);
				other.Send(aAdd);
			}
		}

		string OnClientDataChange(LobbyClient _c, CSocketsMessage _msg)
		{
			ClientDataChange aChange = new ClientDataChange(_msg);
			if (aChange.GetNId() != _c.m_nId)
				return "not the own data";
			aChange.ApplyStatusChange(ref _c.m_eStatus);
			int n = 0;
			foreach (LobbyClient other in LoggedOn.Where(o => o != _c && o.m_nGroup == _c.m_nGroup))
			{
				other.Send(_msg);
				n++;
			}
			return "status 0x" + _c.m_eStatus.ToString("x") + " to " + n + " players";
		}

		/// <summary>
		/// Chat to a player goes to that player; chat to the server about a game goes to the game's
		/// other watchers.
		/// </summary>
		string OnChat(LobbyClient _c, CSocketsMessage _msg)
		{
			_msg.SetIdSender(_c.m_nId);
			if (_msg.GetIdReceiver() > 1)
				return Relay(_msg, FindClient(_msg.GetIdReceiver()));
			CBChatStreamData aChat = new CBChatStreamData(_msg);
			LobbyGame g = m_games.FirstOrDefault(x => x.m_idGame == aChat.IdChannel);
			if (g == null)
				return "no game " + aChat.IdChannel;
			List<LobbyClient> to = g.m_watchers.Where(w => w != _c).ToList();
			to.ForEach(w => w.Send(_msg));
			return "to " + to.Count + " watchers of game " + g.m_idGame;
		}

		#endregion

		#region Challenges

		/// <summary>
		/// Every challenge message carries a ChallengeItem; its status says what it is (1 a
		/// challenge, 7 a seek to all, 2 an accept, 3 a decline, 4 a withdrawal). An accepted open
		/// challenge starts the game.
		/// </summary>
		string OnChallenge(LobbyClient _c, LobbyClient _to, CSocketsMessage _msg)
		{
			ChallengeItem aItem = new ChallengeItem("", _msg);
			switch (aItem.Status)
			{
				case 7:
					{
						if (aItem.ChallengerId != _c.m_nId || !aItem.IsSeek)
							return "not a seek of the sender";
						m_challenges.RemoveAll(ch => ch.ChallengerId == _c.m_nId && ch.IsSeek);
						m_challenges.Add(aItem);
						List<LobbyClient> to = LoggedOn.Where(o => o != _c && o.m_nGroup == aItem.GetGroupId()).ToList();
						to.ForEach(o => SendChallenge(aItem, _c, o));
						UserDataMessage aMatches = new UserDataMessage(UserDataMsgType.NOTIFY_CLIENT);
						aMatches.SetIntVal((int)NotifyClientMsgType.N_SEEKS_MATCHES);
						aMatches.WriteSingleValue(to.Count);
						aMatches.Address(1, _c.m_nId);
						_c.Send(aMatches);
						return "seek to " + to.Count + " players";
					}
				case 1:
					if (aItem.ChallengerId != _c.m_nId || _to == null)
						return "not a challenge of the sender to a player";
					m_challenges.RemoveAll(ch => ch.ChallengerId == _c.m_nId && ch.ToBeChallengedId == _to.m_nId);
					m_challenges.Add(aItem);
					break;
				case 2:
					{
						ChallengeItem aOpen = m_challenges.FirstOrDefault(ch => ch.ChallengerId == aItem.ChallengerId && (ch.ToBeChallengedId == _c.m_nId || ch.IsSeek));
						if (aOpen == null || _to == null || _to.m_nId != aItem.ChallengerId)
							return "no open challenge of " + aItem.ChallengerId;
						SendChallenge(aItem, _c, _to);
						return "accepted, " + StartGame(aItem, _to, _c);
					}
				case 3:
					m_challenges.RemoveAll(ch => ch.ChallengerId == aItem.ChallengerId && ch.ToBeChallengedId == _c.m_nId);
					break;
				case 4:
				case 11:
					m_challenges.RemoveAll(ch => ch.ChallengerId == _c.m_nId && ch.ToBeChallengedId == aItem.ToBeChallengedId);
					break;
			}
			if (_to == null)
				return "receiver is not logged on";
			SendChallenge(aItem, _c, _to);
			return "status " + aItem.Status + " to " + _to;
		}

		/// <summary>
		/// Sends a challenge item with the client data of its challenger in the item's last block,
		/// which the client's writer leaves empty.
		/// </summary>
		void SendChallenge(ChallengeItem _item, LobbyClient _from, LobbyClient _to)
		{
			CSocketsMessage aMsg = _item.GetSocketsMessage();
			aMsg.Address(_from.m_nId, _to.m_nId);
			DataBuffer aBuf = aMsg.GetPDataBuf();
			DataBuffer aEmpty = new DataBuffer();
			new ClientData().WriteToDataBuffer(aEmpty);
			aBuf.SetPos(aBuf.GetLength() - 4 - aEmpty.GetLength());
			aBuf.BeginSizedWrite();
			(FindClient(_item.ChallengerId) ?? _from).GetClientData().WriteToDataBuffer(aBuf);
			aBuf.EndSizedWrite();
			_to.Send(aMsg);
		}

		#endregion

		#region Games

		/// <summary>
		/// Starts the game of an accepted challenge. The accept carries the colour from the
		/// challenger's side; with no colour asked for, it is drawn by lot.
		/// </summary>
		string StartGame(ChallengeItem _accepted, LobbyClient _challenger, LobbyClient _acceptor)
		{
			if (m_games.Any(g => !g.Finished && (g.HasPlayer(_challenger) || g.HasPlayer(_acceptor))))
				return "but a player is in a game";
			bool bChallengerWhite = _accepted.ColorMode == ChallengeColorMode.WHITE || _accepted.ColorMode == ChallengeColorMode.AUTO && m_random.Next(2) == 0;
			LobbyClient white = bChallengerWhite ? _challenger : _acceptor;
			LobbyClient black = bChallengerWhite ? _acceptor : _challenger;
			bool bRated = _accepted.GetRated() && !white.IsGuest && !black.IsGuest;
			ClockParams aClock = new ClockParams(_accepted.ClockParams);
			LobbyGame g = new LobbyGame(m_nNextGameId++, white, black, aClock, _accepted.GetRatingType(), bRated);
			// Players who start a new game have left their finished ones.
			foreach (LobbyGame old in m_games.Where(x => x.HasPlayer(white) || x.HasPlayer(black)))
			{
				old.m_closed.Add(white);
				old.m_closed.Add(black);
			}
			RemoveLeftGames();
			m_challenges.RemoveAll(ch => g.HasPlayer(FindClient(ch.ChallengerId)) || g.HasPlayer(FindClient(ch.ToBeChallengedId)));
			m_games.Add(g);
			SessionBits eFlags = (bRated ? SessionBits.RATED : SessionBits.NONE) | (aClock.IsDefined ? SessionBits.WITHCLOCK : SessionBits.NONE);
			CBStartGameData aStart = new CBStartGameData(g.m_idGame, PLAY_GROUP, eFlags, aClock, white.m_strName, black.m_strName, white.m_nId, black.m_nId, g.Header.WhElo, g.Header.BlElo);
			foreach (LobbyClient player in new[] { white, black })
			{
				UserDataMessage aMsg = new UserDataMessage(UserDataMsgType.STARTGAME_CLIENT);
				aStart.WriteToDataBuffer(aMsg.GetPDataBuf());
				aMsg.Address(1, player.m_nId);
				player.Send(aMsg);
			}
			foreach (LobbyClient c in LoggedOn.Where(x => x.m_bGameList))
			{
				UserDataMessage aAdd = new UserDataMessage(UserDataMsgType.ADDGAME);
				g.GetItem().WriteToDataBuffer(aAdd.GetPDataBuf());
				aAdd.Address(1, c.m_nId);
				c.Send(aAdd);
			}
			FollowAll();
			return "game " + g.m_idGame + ": " + white + " - " + black + (bRated ? ", rated " : ", ") + g.m_eRatingType;
		}

		LobbyGame PlayedGame(LobbyClient _c, int _idGame)
		{
			return m_games.FirstOrDefault(g => g.m_idGame == _idGame && g.HasPlayer(_c));
		}

		/// <summary>
		/// A move goes to the opponent and the watchers, and the watchers get the clocks after it.
		/// </summary>
		string OnMove(LobbyClient _c, LobbyClient _to, CSocketsMessage _msg)
		{
			SessionAction aAction = new SessionAction(_msg);
			LobbyGame g = PlayedGame(_c, aAction.IdGame);
			string strDone = Relay(_msg, _to);
			if (g == null)
				return strDone + ", not in a game of the sender";
			if (!g.Play(_c, aAction))
				return strDone + ", not a move of game " + g.m_idGame;
			foreach (LobbyClient w in g.m_watchers)
			{
				w.Send(_msg);
				w.Send(g.GetClock());
			}
			return strDone + " and " + g.m_watchers.Count + " watchers, ply " + g.m_gd.MoveNo + " of game " + g.m_idGame;
		}

		/// <summary>
		/// A status of one player to the other: relayed. A result ends the game; a flag claim is
		/// granted by the server when the flag fell; a claim that the opponent is gone wins.
		/// </summary>
		string OnPlayerStatus(LobbyClient _c, LobbyClient _to, CSocketsMessage _msg)
		{
			CBGameStatusChange aStatus = new CBGameStatusChange(_msg);
			LobbyGame g = PlayedGame(_c, aStatus.GetIdGame());
			if (g == null)
				return Relay(_msg, _to) + ", not in a game of the sender";
			GameResult eWin = g.SideOf(_c) == Side.WHITE ? GameResult.WHITE_WINS : GameResult.BLACK_WINS;
			switch (aStatus.Status)
			{
				case CBGS.CLAIMFLAG:
					if (g.FlagFell(g.SideOf(g.Opponent(_c))))
					{
						_c.Send(new CBGameStatusChange(CBGS.ACCEPT_CLAIMFLAG, g.m_idGame, 1));
						return "flag fell: claim accepted";
					}
					break;
				case CBGS.CLAIMWIN_ON_DISCONNECT:
					if (!g.Finished && g.Opponent(_c).m_bGone)
					{
						_c.Send(new CBGameStatusChange((CBGS)(int)eWin, g.m_idGame, 1));
						return "opponent gone: " + EndGame(g, eWin);
					}
					break;
				case CBGS.WINDOWCLOSED:
					g.m_closed.Add(_c);
					break;
			}
			string strDone = Relay(_msg, _to);
			if (aStatus.IsGameResult() && aStatus.GetGameResult().Finished())
			{
				strDone += ", " + EndGame(g, aStatus.GetGameResult());
			}
			RemoveLeftGames();
			return strDone;
		}

		/// <summary>
		/// The result goes to the watchers and the game lists; a rated game is rated with the Elo
		/// code of the client, and each player gets the new rating.
		/// </summary>
		string EndGame(LobbyGame _g, GameResult _eResult)
		{
			if (_g.Finished)
				return "game " + _g.m_idGame + " had ended";
			_g.m_gd.Game.Result = _eResult;
			foreach (LobbyClient c in _g.m_watchers.Union(LoggedOn.Where(x => x.m_bGameList)))
			{
				c.Send(new CBGameStatusChange((CBGS)(int)_eResult, _g.m_idGame, 1));
			}
			string strDone = "game " + _g.m_idGame + " ended: " + _eResult;
			if (_g.m_bRated && _eResult != GameResult.LINE)
			{
				LobbyAccount white = _g.m_white.m_account;
				LobbyAccount black = _g.m_black.m_account;
				int nWhiteElo = white.GetElo(_g.m_eRatingType);
				int nBlackElo = black.GetElo(_g.m_eRatingType);
				byte nWhiteHalf = (byte)(_eResult == GameResult.WHITE_WINS ? 2 : _eResult == GameResult.DRAW ? 1 : 0);
				int nNewWhite = white.AddResult(black, nBlackElo, nWhiteHalf, _g.m_eRatingType);
				int nNewBlack = black.AddResult(white, nWhiteElo, (byte)(2 - nWhiteHalf), _g.m_eRatingType);
				SendNewElo(_g.m_white, nNewWhite);
				SendNewElo(_g.m_black, nNewBlack);
				strDone += ", Elo " + nWhiteElo + " -> " + nNewWhite + " and " + nBlackElo + " -> " + nNewBlack;
			}
			FollowAll();
			return strDone;
		}

		void SendNewElo(LobbyClient _c, int _nElo)
		{
			if (_c.m_bGone)
				return;
			UserDataMessage aMsg = new UserDataMessage(UserDataMsgType.NEW_ELO_RESULT);
			aMsg.WriteSingleValue(_nElo);
			aMsg.Address(1, _c.m_nId);
			_c.Send(aMsg);
		}

		void RemoveLeftGames()
		{
			foreach (LobbyGame g in m_games.Where(x => x.Left).ToList())
			{
				m_games.Remove(g);
				foreach (LobbyClient c in LoggedOn.Where(x => x.m_bGameList))
				{
					UserDataMessage aMsg = new UserDataMessage(UserDataMsgType.REMOVEGAME);
					aMsg.WriteSingleValue(g.m_idGame);
					aMsg.Address(1, c.m_nId);
					c.Send(aMsg);
				}
			}
		}

		/// <summary>
		/// The games, then the result of each that has ended.
		/// </summary>
		string SendGameList(LobbyClient _c, int _nGroup)
		{
			_c.m_bGameList = true;
			UserDataMessage aList = new UserDataMessage(UserDataMsgType.GETGOSERVER);
			aList.SetIntVal(_nGroup);
			aList.GetPDataBuf().WriteInt(m_games.Count);
			m_games.ForEach(g => g.GetItem().WriteToDataBuffer(aList.GetPDataBuf()));
			aList.Address(1, _c.m_nId);
			_c.Send(aList);
			foreach (LobbyGame g in m_games.Where(x => x.Finished))
			{
				_c.Send(new CBGameStatusChange((CBGS)(int)g.m_gd.Game.Result, g.m_idGame, 1));
			}
			return m_games.Count + " games";
		}

		/// <summary>
		/// A watcher gets the game so far, then every move, clock and result.
		/// </summary>
		string OnWatcherStatus(LobbyClient _c, CBGameStatusChange _status)
		{
			LobbyGame g = m_games.FirstOrDefault(x => x.m_idGame == _status.GetIdGame());
			if (g == null)
				return "no game " + _status.GetIdGame();
			switch (_status.Status)
			{
				case CBGS.REQUESTGAME_ADDWATCHER:
					if (!g.m_watchers.Contains(_c))
						g.m_watchers.Add(_c);
					_c.Send(new CBGameData(g.m_idGame, new GameAndDescriptor(g.m_gd)));
					if (g.m_gd.MoveNo > 0)
						_c.Send(g.GetClock());
					return "watches game " + g.m_idGame + " at ply " + g.m_gd.MoveNo;
				case CBGS.REMOVE_WATCHER:
					g.m_watchers.Remove(_c);
					return "left game " + g.m_idGame;
			}
			return "not handled";
		}

		#endregion

		#region Following

		/// <summary>
		/// The game a follower is to see: the followed player's, or the highest-rated running game.
		/// </summary>
		LobbyGame FollowedGame(LobbyClient _c)
		{
			IEnumerable<LobbyGame> running = m_games.Where(g => !g.Finished);
			if (_c.m_nFollow > 0)
				return running.FirstOrDefault(g => g.m_white.m_nId == _c.m_nFollow || g.m_black.m_nId == _c.m_nFollow);
			return running.OrderByDescending(g => g.Header.WhElo + g.Header.BlElo).FirstOrDefault();
		}

		string Follow(LobbyClient _c)
		{
			if (_c.m_nFollow > 0 && FindClient(_c.m_nFollow) == null)
			{
				_c.m_nFollow = -1;
				SendFollowEvent(_c, new CBFollowData(0, FollowEventType.FOLLOWEVENT_LOGOFF), null);
				return "no such player to follow";
			}
			LobbyGame g = FollowedGame(_c);
			if (g == null || g.m_idGame == _c.m_idFollowedGame)
				return "follows " + (_c.m_nFollow > 0 ? "player " + _c.m_nFollow : "the best game") + ", no new game";
			_c.m_idFollowedGame = g.m_idGame;
			SendFollowEvent(_c, new CBFollowData(g.m_idGame, FollowEventType.FOLLOWEVENT_GAME), g.GetItem());
			return "follows game " + g.m_idGame;
		}

		void FollowAll()
		{
			foreach (LobbyClient c in LoggedOn.Where(x => x.m_nFollow >= 0))
			{
				Follow(c);
			}
		}

		void SendFollowEvent(LobbyClient _c, CBFollowData _data, ClientGameItem _item)
		{
			UserDataMessage aMsg = new UserDataMessage(UserDataMsgType.FOLLOWEVENT);
			_data.WriteToDataBuffer(aMsg.GetPDataBuf());
			_item?.WriteToDataBuffer(aMsg.GetPDataBuf());
			aMsg.Address(1, _c.m_nId);
			_c.Send(aMsg);
		}

		#endregion
	}
}
