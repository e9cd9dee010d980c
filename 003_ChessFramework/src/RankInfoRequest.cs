/*
 * Carries a rank-info request, which holds a user id, and its reply. The reply holds rank, club
 * data, active player count, games and Elo per rating slot, and open games. Both go through
 * SocketMessageable, and the request names module MODULE_USER_RANKINFO with message type 1. The
 * reply's getters return values only when the matching flag arrived.
 */
using FrameWork;

namespace ChessFrameWork {
public class RankInfoRequest : SocketMessageable
{
	public RankInfoRequest (string _strUID)
	{
		_strUserId = _strUID;
	}

	protected override int GetUserMsgType()
	{
		return 1; //MESG_REQUEST
	}

	protected override FrameWork.SocketsMessageType GetSocketsMsgType()
	{
		return SocketsMessageType.MODULE_USER_RANKINFO;
	}
	
	public override void WriteToDataBuffer (DataBuffer _pDataBuf)
	{
		_pDataBuf.WriteString (this._strUserId);
	}

	private string _strUserId;
}

public class RankInfoData : SocketMessageable
{
	public RankInfoData ()
	{
	}

	public RankInfoData (CSocketsMessage _msg) : base (_msg)
	{
	}

	/// <summary>
	/// A rank with the games and Elo of each rating type, indexed as EloResultData.GetArrayIndex.
	/// </summary>
	public RankInfoData (PlayerRankType _eRank, int _nPlayersActive, int[] _anGames, int[] _anElo)
	{
		// Both flags are set so the getters return the given values. Arrays longer than 12 make
		// CopyTo throw.
		RankInfoFlagses = RankInfoFlags.GET_RATINGS_ELO | RankInfoFlags.GET_RATINGS_GAMES;
		Rank = _eRank;
		PlayersActive = _nPlayersActive;
		_anGames.CopyTo (m_Games, 0);
		_anElo.CopyTo (m_Elo, 0);
	}

	public override void WriteToDataBuffer (DataBuffer _pDataBuf)
	{
		_pDataBuf.WriteInt ((int)RankInfoFlagses);
		_pDataBuf.WriteInt ((int)Rank);
		_pDataBuf.WriteInt (ClubRank);
		_pDataBuf.WriteBool (ClubManager);
		_pDataBuf.WriteInt(PlayersActive);
		// Always 12 pairs, one per slot, including slots that were never filled.
		int numRec = m_Games.Length;
		_pDataBuf.WriteInt(numRec);
		for(int i=0;i<numRec;i++)
		{
			_pDataBuf.WriteInt(m_Games[i]);
			_pDataBuf.WriteInt(m_Elo[i]);
		}
		// OpenGames goes in a versioned block, which is read back the same way below.
		using (_pDataBuf.BeginWrite()) {
			_pDataBuf.WriteInt(OpenGames);
		}
	}

	public override bool ReadFromDataBuffer (DataBuffer _pDataBuf)
	{
		RankInfoFlagses = (RankInfoFlags)_pDataBuf.ReadInt ();
		Rank = (PlayerRankType)_pDataBuf.ReadInt ();
		ClubRank = _pDataBuf.ReadInt ();
		ClubManager = _pDataBuf.ReadBool ();
		PlayersActive = _pDataBuf.ReadInt();
		int numRec = _pDataBuf.ReadInt();
		// A count above 12 fails after the fixed fields have already been stored.
		if (numRec > m_Games.Length || numRec > m_Elo.Length)
			return false;
		for(int i=0;i<numRec;i++)
		{
			m_Games[i] = _pDataBuf.ReadInt();
			m_Elo[i] = _pDataBuf.ReadInt();
		}
		using (_pDataBuf.BeginRead()) {
			OpenGames = _pDataBuf.ReadInt();
		}
		return true;
	}

	public int GetReqElo (RatingType _type)
	{
		// Without the flag, 0 is returned whatever values are stored.
		return IntFlagsExt.IsAny(RankInfoFlagses, RankInfoFlags.GET_RATINGS_ELO) ? m_Elo [EloResultData.GetArrayIndex (_type)] : 0;
	}

	public int GetReqGames (RatingType _type)
	{
		return IntFlagsExt.IsAny(RankInfoFlagses, RankInfoFlags.GET_RATINGS_GAMES) ? m_Games [EloResultData.GetArrayIndex (_type)] : 0;
	}
	
	private RankInfoFlags RankInfoFlagses;
	private int OpenGames;
	private int PlayersActive;
	private bool ClubManager;
	private int ClubRank;
	private PlayerRankType Rank;
	readonly int[] m_Games = new int[12];
	readonly int[] m_Elo = new int[12];
}

}
