// Stand-in for the chess lobby server (see ChessLobbyServer.cs): one connected client.
using System;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using FrameWork;
using ChessFrameWork;

namespace LobbyServer
{
	/// <summary>
	/// A connection and, once logged on, the user behind it: an account, or a guest without one.
	/// </summary>
	public class LobbyClient
	{
		public LobbyClient(int _nId, TcpClient _tcp)
		{
			m_nId = _nId;
			m_tcp = _tcp;
			m_stream = _tcp.GetStream();
		}

		public readonly int m_nId;
		readonly TcpClient m_tcp;
		readonly Stream m_stream;
		readonly object m_sendLock = new object();
		public Thread m_thread;

		public bool m_bLoggedOn;
		public bool m_bGone;
		public LobbyAccount m_account;
		public string m_strName = "";
		public int m_nGroup;
		public int m_eStatus;
		/// <summary>
		/// Set once the client asked for the game list: it then hears of new, ended and removed games.
		/// </summary>
		public bool m_bGameList;
		/// <summary>
		/// The player followed, 0 for the best game, -1 for none; and the game last reported.
		/// </summary>
		public int m_nFollow = -1;
		public int m_idFollowedGame;
		/// <summary>
		/// The user id and password of a new-account request, until its data arrives.
		/// </summary>
		public string m_strNewUID;
		public string m_strNewPassword;

		public Stream Stream { get { return m_stream; } }

		public bool IsGuest { get { return m_account == null; } }

		public void Send(CSocketsMessage _msg)
		{
			byte[] aFrame = _msg.ToFrame();
			lock (m_sendLock)
			{
				try
				{
					m_stream.Write(aFrame, 0, aFrame.Length);
				}
				catch (Exception ex) when (ex is IOException || ex is ObjectDisposedException)
				{
				}
			}
		}

		/// <summary>
		/// Sends a message object from the server (id 1) to this client.
		/// </summary>
		public void Send(ISocketMessageable _msg)
		{
			CSocketsMessage aMsg = _msg.GetSocketsMessage();
			aMsg.Address(1, m_nId);
			Send(aMsg);
		}

		public void Close()
		{
			m_tcp.Close();
		}

		public int GetCompressedRank()
		{
			return IsGuest ? new CPlayerRank(PlayerRankType.GUEST).GetNCompressed() : m_account.m_aRank.GetNCompressed();
		}

		/// <summary>
		/// The client as the player lists show it.
		/// </summary>
		public ChessClientData GetClientData()
		{
			ChessClientData aData = new ChessClientData() { m_nId = m_nId, m_strName = m_strName, m_nRankCompressed = GetCompressedRank(), m_eStatus = m_eStatus };
			if (!IsGuest)
			{
				aData.m_iRating = m_account.GetElo(RatingType.BLITZ);
				aData.m_aEloRating = m_account.m_aData.m_aEloRating;
				aData.m_aGeoCoords = m_account.m_aData.GeoCoords;
			}
			return aData;
		}

		public override string ToString()
		{
			return (m_strName.Length > 0 ? m_strName : "-") + "#" + m_nId;
		}
	}
}
