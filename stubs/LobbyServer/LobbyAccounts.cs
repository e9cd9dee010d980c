// Stand-in for the chess lobby server (see ChessLobbyServer.cs): its accounts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FrameWork;
using ChessFrameWork;

namespace LobbyServer
{
	/// <summary>
	/// One user of the lobby. Id, password and e-mail live in the accounts file; player data,
	/// picture, Elo results, applause and the paid subscription are kept for the run.
	/// </summary>
	public class LobbyAccount
	{
		const int DAILY_APPLAUSE = 10;

		public LobbyAccount(int _nRecord, string _strUID, string _strPassword, string _strEMail)
		{
			m_nRecord = _nRecord;
			m_strUID = _strUID;
			m_strPassword = _strPassword;
			m_strEMail = _strEMail;
			m_aData = new ChessCBPlayerData() { UID = _strUID, m_sEmail = _strEMail };
		}

		public readonly int m_nRecord;
		public readonly string m_strUID;
		public string m_strPassword;
		public string m_strEMail;
		public ChessCBPlayerData m_aData;
		public byte[] m_aPicture;
		public readonly EloResultData m_aElo = new EloResultData();
		public CPlayerRank m_aRank = new CPlayerRank(PlayerRankType.PAWN);
		/// <summary>
		/// Never paid: the subscription ran out before the first day.
		/// </summary>
		public CBDate m_dPaidUntil = new CBDate(0);
		public CBDate m_dLastPayment = new CBDate(0);
		int m_nApplausePoints;
		int m_nApplauseDay;

		/// <summary>
		/// The current rating of a type: the start Elo rated through every game of that type.
		/// </summary>
		public int GetElo(RatingType _eType)
		{
			return m_aElo.CalcAllRatings(_eType).Last();
		}

		/// <summary>
		/// Adds a rated game (result in half points: 0 lost, 1 draw, 2 won) and returns the new Elo.
		/// </summary>
		public int AddResult(LobbyAccount _opponent, int _nOppElo, byte _nHalfPoints, RatingType _eType)
		{
			m_aElo.AddResult(new EloResultItem(_opponent.m_nRecord, _nHalfPoints, _eType, (short)_nOppElo));
			int nElo = GetElo(_eType);
			m_aData.m_aEloRating.SetElo(nElo, _eType);
			return nElo;
		}

		public CBPaymentAccountData GetPaymentAccountData()
		{
			return new CBPaymentAccountData(new MoneyAccount(), m_dPaidUntil, m_dPaidUntil, m_dLastPayment);
		}

		/// <summary>
		/// Applause points left today; they are filled up on the first use of each day.
		/// </summary>
		public DailyResources GetDailyResources()
		{
			int nToday = CBDate.Today().GetDate();
			if (m_nApplauseDay != nToday)
			{
				m_nApplauseDay = nToday;
				m_nApplausePoints = DAILY_APPLAUSE;
			}
			return new DailyResources() { ApplausePoints = m_nApplausePoints };
		}

		public bool SpendApplause(int _nPoints)
		{
			if (_nPoints <= 0 || GetDailyResources().ApplausePoints < _nPoints)
				return false;
			m_nApplausePoints -= _nPoints;
			return true;
		}
	}

	/// <summary>
	/// The accounts file: one line a user, the id, password and e-mail separated by tabs. It is
	/// created when missing and written again after each new account and password change.
	/// </summary>
	public class LobbyAccounts
	{
		readonly string m_strFile;
		readonly List<LobbyAccount> m_accounts = new List<LobbyAccount>();

		public LobbyAccounts(string _strFile)
		{
			m_strFile = _strFile;
			if (!File.Exists(m_strFile))
			{
				File.WriteAllText(m_strFile, "");
			}
			foreach (string strLine in File.ReadAllLines(m_strFile))
			{
				string[] aFields = strLine.Split('\t');
				if (aFields[0].Length > 0)
				{
					m_accounts.Add(new LobbyAccount(m_accounts.Count + 1, aFields[0], aFields.Length > 1 ? aFields[1] : "", aFields.Length > 2 ? aFields[2] : ""));
				}
			}
		}

		/// <summary>
		/// User ids are matched ignoring case, as the client matches them.
		/// </summary>
		public LobbyAccount Find(string _strUID)
		{
			return m_accounts.FirstOrDefault(a => a.m_strUID.Equals(_strUID, StringComparison.InvariantCultureIgnoreCase));
		}

		public LobbyAccount Add(string _strUID, string _strPassword, string _strEMail)
		{
			LobbyAccount acc = new LobbyAccount(m_accounts.Count + 1, _strUID, _strPassword, _strEMail);
			m_accounts.Add(acc);
			Save();
			return acc;
		}

		public void Save()
		{
			File.WriteAllLines(m_strFile, m_accounts.Select(a => a.m_strUID + "\t" + a.m_strPassword + "\t" + a.m_strEMail));
		}
	}
}
