/*
 * Represents one challenge between a challenger and a challenged player, kept in a list and
 * exchanged with the server. Its fields are packed into a DataBuffer in a fixed order. First comes
 * a header of ids, color mode, group, flags and legacy clock values, then the clock parameters,
 * the rating and an optional formula. Two sized blocks follow: the first holds the stake, clock
 * range and title, and the second holds client data. m_eType carries the status, and m_nFlags
 * holds the option bits. Expiry compares the creation tick with a live time derived from the clock
 * parameters.
 */
using System;
using FrameWork;
using ChessFrameWork;

namespace ChessFrameWork
{
    /**
     * Single challenge information
     */

	public class ChallengeItem : ListItem, ISocketMessageable, IDataBufferSerializable
	{
        /// <summary>
        /// Status codes stored in m_eType; IsIncoming, IsAccepted and IsDeclined test against them.
        /// </summary>
        private const short TYPE_CHALLENGE = 0;
        private const short TYPE_ACCEPT_CHALLENGE = 2;
        private const short TYPE_DECLINE_CHALLENGE = 3;
        private const short TYPE_NOTIFY_CHALLENGE_MIRROR = 5;
        private const short TYPE_NOTIFY_CHALLENGE = 6;

        /// <summary>
        /// Each mask is a single bit of m_nFlags, so options combine by OR.
        /// </summary>
        private const int FLAG_RATED = 1;
        private const int FLAG_WITHCLOCK = 2;
        private const int FLAG_ALLOW_TRANSMIT = 4;
        private const int FLAG_TAKEBACK_ALLOWED = 8;
        private const int FLAG_WITHNETMEETING = 16;
        private const int FLAG_ANALYSIS = 32;
        private const int FLAG_RESUME_POS = 64;
        private const int FLAG_DUCATS_STAKE = 8192;
        private const int FLAG_DECLINED_BY_USER = 16777216;

		/// <summary>
		/// The clock, rating, formula, stake and clock range start as fresh objects, so a new item
		/// can be read into or written out at once.
		/// </summary>
		private ClockParams m_clockParams = new ClockParams();
		private int m_nCreated;
		private int m_nChallengerId;
		private int m_nToBeChallengedId;
		private int m_nSenderId;
		private int m_nGroupId;
		private EloRating m_rating = new EloRating();
		private int m_nFlags;
		private short m_nLegacyTotalMins;
		private short m_nLegacyIncSecs;
		private ChallengeFormula m_pFormula = new ChallengeFormula();
		private ChallengeColorMode m_colorMode;
		private DucatsStake m_ducatsStake = new DucatsStake();
        private RatingType m_ratingType;
		private ClockRange m_clockRange = new ClockRange();
        private int m_nLiveTimeSeconds;

		/// <summary>
		/// Stamps the creation tick that IsExpired measures from.
		/// </summary>
		public ChallengeItem()
		{
			m_nCreated = Environment.TickCount;
		}

		/// <summary>
		/// Clock parameters and clock range are copied into new objects, while the rating, formula
		/// and ducats stake objects are shared with the source. The creation tick and live time are
		/// carried over, so the copy expires when the source does.
		/// </summary>
		public ChallengeItem(ChallengeItem _aItem)
		{
			eType = _aItem.eType;
			m_strTitle = _aItem.m_strTitle;
            m_nLiveTimeSeconds = _aItem.m_nLiveTimeSeconds;
			this.ClockParams = new ClockParams(_aItem.ClockParams);
            this.ClockRange = new ClockRange(_aItem.ClockRange);
			this.ChallengerId = _aItem.ChallengerId;
			this.ToBeChallengedId = _aItem.ToBeChallengedId;
			m_nSenderId = _aItem.m_nSenderId;
			m_nLegacyTotalMins = _aItem.m_nLegacyTotalMins;
			m_nLegacyIncSecs = _aItem.m_nLegacyIncSecs;
			m_ducatsStake = _aItem.m_ducatsStake;
			this.ColorMode = _aItem.ColorMode;
			this.Flags = _aItem.Flags;
			this.TickCount = _aItem.TickCount;
			SetEloRating(_aItem.GetEloRating());
			SetFormula(_aItem.GetFormula());
			SetRatingType(_aItem.GetRatingType());
			SetGroupId(_aItem.GetGroupId());
		}

		/// <summary>
		/// Fills the item from a received message, then stamps its creation tick once the read is
		/// done.
		/// </summary>
		public ChallengeItem(string _rOpponent, CSocketsMessage _rMsg) : base(_rOpponent, 0)
		{
			LoadFromMessage(_rMsg);
			m_nCreated = Environment.TickCount;
		}

        public void AdjustLiveTimeToClockParams() { 
            m_nLiveTimeSeconds = ClockParams.GetLiveTimeSecs();
        }
		

		/// <summary>
		/// Rewinds so reading starts at the beginning of the buffer; with no buffer the item keeps
		/// its current values.
		/// </summary>
		private void LoadFromMessage(CSocketsMessage _msg)
		{
			FrameWork.DataBuffer pBuf = _msg.GetPDataBuf();
			if (pBuf != null) {
                pBuf.Rewind();
				ReadFromDataBuffer(pBuf);
			}
		}


		/// <summary>
		/// Reads fields in the order WriteToDataBuffer writes them, so any change on one side must
		/// be mirrored on the other.
		/// </summary>
		public override bool ReadFromDataBuffer(FrameWork.DataBuffer _pDataBuf)
		{
			m_eType = (short)_pDataBuf.ReadInt();
			m_nChallengerId = _pDataBuf.ReadInt();
			m_nToBeChallengedId = _pDataBuf.ReadInt();
			m_nSenderId = _pDataBuf.ReadInt();
			m_colorMode = (ChallengeColorMode)_pDataBuf.ReadInt();
			m_nGroupId = _pDataBuf.ReadInt();
			m_nFlags = _pDataBuf.ReadInt();
			m_nLegacyTotalMins = _pDataBuf.ReadShort();
			m_nLegacyIncSecs = _pDataBuf.ReadShort();
			bool bOK = m_clockParams.ReadFromDataBuffer(_pDataBuf);
			m_ratingType = (RatingType)_pDataBuf.ReadShort();
			// The clock parameters and rating type are read in every case to keep the buffer
			// position right. Without FLAG_WITHCLOCK they are then replaced by a zero clock and
			// SLOW.
			if (!m_nFlags.Is(FLAG_WITHCLOCK))
			{
				m_clockParams = new ClockParams(0, 0, 0);
				m_ratingType = RatingType.SLOW;
			}
			bOK = m_rating.ReadFromDataBuffer(_pDataBuf);
			// The formula follows only when the sender wrote true here, matching the Activated
			// check in WriteToDataBuffer.
			bool bFormulaActive = _pDataBuf.ReadBool();
			if (bFormulaActive)
			{
				m_pFormula.ReadFromDataBuffer(_pDataBuf);
			}
			// In the first sized block the stake is present only when FLAG_DUCATS_STAKE is set, so
			// the flags read above decide the block's layout.
			_pDataBuf.BeginSizedRead();
			if (GetWithDucatsStake())
			{
				bOK = m_ducatsStake.ReadFromDataBuffer(_pDataBuf);
			}
			bOK = m_clockRange.ReadFromDataBuffer(_pDataBuf);
			// Title here
			_pDataBuf.ReadString(ref m_strTitle, 40uL);
            int nRem = _pDataBuf.EndSizedRead();
			// The second sized block holds client data. If its name is not already in the title
			// (ignoring case), the name is put in front of the title with a string-table entry
			// between them.
			_pDataBuf.BeginSizedRead();
			ClientData parsedClient = new ClientData();
            bool bClientData = parsedClient.ReadFromDataBuffer(_pDataBuf);
            string sName = parsedClient.GetName();
			if (!string.IsNullOrEmpty(sName))
			{
				if (m_strTitle.IndexOf(sName, StringComparison.InvariantCultureIgnoreCase) < 0)
				{
					m_strTitle = sName + A.StringTable.Get(1317) + m_strTitle;
				}
			}
            int nRem1 = _pDataBuf.EndSizedRead();
            // The live time is recomputed from the clock parameters just read.
            AdjustLiveTimeToClockParams();
			return true;
		}
		/// <summary>
		/// Addresses the message to the side that did not send it: with challenger 10, challenged
		/// 20 and sender 20 the receiver is 10, and with sender 10 it is 20.
		/// </summary>
		public FrameWork.CSocketsMessage GetSocketsMessage()
		{
			int senderId = m_nSenderId;
			int receiverId;
			if (m_nSenderId == m_nToBeChallengedId) {
				receiverId = m_nChallengerId;
			}else {
				receiverId = m_nToBeChallengedId;
			}
            UserDataMessage msg = new UserDataMessage(UserDataMsgType.CHALLENGE);
			msg.SetIdReceiver(receiverId);
			msg.SetIdSender(senderId);

			FrameWork.DataBuffer pBuf = msg.GetPDataBuf();
            WriteToDataBuffer(pBuf);
			return msg;
		}
		/// <summary>
		/// Writes the header, the clock parameters, the rating type and the rating, then a bool
		/// saying whether the formula follows, then the two sized blocks.
		/// </summary>
		public override void WriteToDataBuffer(FrameWork.DataBuffer _aBuf)
		{
			_aBuf.WriteInt((int)m_eType);
			_aBuf.WriteInt(m_nChallengerId);
			_aBuf.WriteInt(m_nToBeChallengedId);
			_aBuf.WriteInt(m_nSenderId);
			_aBuf.WriteInt((int)m_colorMode);
			_aBuf.WriteInt(m_nGroupId);
			_aBuf.WriteInt(m_nFlags);
			_aBuf.WriteShort(m_nLegacyTotalMins);
			_aBuf.WriteShort(m_nLegacyIncSecs);
			m_clockParams.WriteToDataBuffer(_aBuf);
			_aBuf.WriteShort((short)m_ratingType);
			m_rating.WriteToDataBuffer(_aBuf);
			_aBuf.WriteBool(m_pFormula.Activated);
			if (m_pFormula.Activated)
			{
				m_pFormula.WriteToDataBuffer(_aBuf);
			}
			_aBuf.BeginSizedWrite();
			if (GetWithDucatsStake())
			{
			    m_ducatsStake.WriteToDataBuffer(_aBuf);
			}
			m_clockRange.WriteToDataBuffer(_aBuf);
			_aBuf.WriteString(m_strTitle);
			_aBuf.EndSizedWrite();
			// The client data block is written empty; the server fills in the challenger's.
			_aBuf.BeginSizedWrite();
			new ClientData().WriteToDataBuffer(_aBuf);
			_aBuf.EndSizedWrite();
		}

		/// <summary>
		/// True when the other item is the same offer in the opposite direction. The clock
		/// parameters must be equal and the ids swapped (10 to 20 against 20 to 10). The rated,
		/// clock and ducats stake settings must also match.
		/// </summary>
		public bool IsMirrorChallenge(ChallengeItem _pIn)
		{
			if (m_clockParams.Equals(_pIn.m_clockParams) && m_nChallengerId == _pIn.m_nToBeChallengedId && m_nToBeChallengedId == _pIn.m_nChallengerId) 
			{
				if (GetRated() == _pIn.GetRated()) 
				{
					if (WithClock == _pIn.WithClock) 
					{
						if (GetDucatsStake().Equals(_pIn.GetDucatsStake())) 
						{
							return true;
						}
					}
				}
			}
			return false;
		}
		
		public bool IsAccepted { get { return m_eType == TYPE_ACCEPT_CHALLENGE; } }
		public bool IsIncoming { get { return m_eType == TYPE_CHALLENGE 
					|| m_eType == TYPE_NOTIFY_CHALLENGE  || m_eType ==  TYPE_NOTIFY_CHALLENGE_MIRROR; } }
		/// <summary>
		/// Only WHITE and BLACK are swapped; any other color mode is left as it is.
		/// </summary>
		public void ExchangeColors()
		{
			if (m_colorMode == ChallengeColorMode.WHITE) {
				m_colorMode = ChallengeColorMode.BLACK;
			}else if (m_colorMode == ChallengeColorMode.BLACK) {
				m_colorMode = ChallengeColorMode.WHITE;
			}
		}
        /// <summary>
        /// Marks the item accepted from the acceptor's side. The colors are swapped and the
        /// acceptor becomes the challenged id, so a challenge whose challenged id was 1 now names a
        /// real opponent.
        /// </summary>
        public void AcceptBy(int _idAcceptor)
		{
			m_eType = TYPE_ACCEPT_CHALLENGE;
			ExchangeColors();
			m_nToBeChallengedId = _idAcceptor;
		}
		public int ChallengerId { get { return m_nChallengerId; } set { m_nChallengerId = value; } }
		public int ToBeChallengedId { get { return m_nToBeChallengedId; } set { m_nToBeChallengedId = value; } }
		public int GetUniqueId()
		{
			// Packs the challenger's low 16 bits above the challenged id's low 16 bits.
			return (m_nChallengerId & 65535) << 16 | (m_nToBeChallengedId & 65535);
		}
		public string OpponentName { get { return m_strTitle; } }
		public int Status { get { return m_eType; } }
		public void SetStatus(int _nNewStatus)
		{
			m_eType = (short)_nNewStatus;
		}
		public int GetGroupId()
		{
			return m_nGroupId;
		}
		public void SetGroupId(int _nId)
		{
			m_nGroupId = _nId;
		}
        public bool WithClock {get {return m_nFlags.Is(FLAG_WITHCLOCK); } set { m_nFlags = m_nFlags.Set(FLAG_WITHCLOCK, value); } }
		
		public bool GetRated()
		{
			return m_nFlags.Is(FLAG_RATED);
		}
		public void SetRated(bool _b)
		{
			m_nFlags = m_nFlags.Set(FLAG_RATED, _b);
		}
		public bool GetTakebackAllowed()
		{
			return m_nFlags.Is(FLAG_TAKEBACK_ALLOWED);
		}
		public bool GetAllowTransmitGame()
		{
			return  m_nFlags.Is(FLAG_ALLOW_TRANSMIT);
		}
        public bool GetWithNetMeeting()
		{
			return  m_nFlags.Is(FLAG_WITHNETMEETING);
		}
		public bool GetIsAnalysis()
		{
			return m_nFlags.Is(FLAG_ANALYSIS);
		}
		public bool GetIsResume()
		{
            return m_nFlags.Is(FLAG_RESUME_POS);
		}
		public bool GetWithDucatsStake()
		{
			return m_nFlags.Is(FLAG_DUCATS_STAKE);
		}
		public bool GetDeclinedByUser()
		{
			return m_nFlags.Is(FLAG_DECLINED_BY_USER);
		}
		public void SetDeclinedByUser(bool _b)
		{
			m_nFlags = m_nFlags.Set(FLAG_DECLINED_BY_USER, _b);
		}
		public bool IsSeek
		{
			get { return m_nToBeChallengedId == 1; }
		}
		public EloRating Rating
		{
			get { return m_rating; }
		}
		/// <summary>
		/// The challenger's Elo for this item's rating type; CheckChallenge tests it against a
		/// formula's Elo range.
		/// </summary>
		public int ChallengerRating
		{
            get { return m_rating.GetElo(RatingType); }
		}
		public ChallengeColorMode ColorMode
		{
			get { return m_colorMode; }
			set { m_colorMode = value; }
		}
		public void SetEloRating(EloRating _rElo)
		{
			m_rating = _rElo;
		}
		public EloRating GetEloRating()
		{
			return m_rating;
		}
		public RatingType GetRatingType()
		{
			return m_ratingType;
		}
		public void SetRatingType(RatingType _e)
		{
			m_ratingType = _e;
		}
		public void SetFormula(ChallengeFormula _rFormula)
		{
			m_pFormula = _rFormula;
		}
		public ChallengeFormula GetFormula()
		{
			return m_pFormula;
		}
		public DucatsStake GetDucatsStake()
		{
			return m_ducatsStake;
		}
		/// <summary>
		/// Picks an image key from the status. For an accepted item this also resets the creation
		/// tick to 0 and replaces the title. For incoming items the tests run in order: both ids
		/// above 1, then a ducats stake, then at most 2 start minutes, then at least 25. So a
		/// 2-minute ducats challenge with challenged id 1 shows the ducats image.
		/// </summary>
		public string GetImage()
		{
			if (IsAccepted) {
                m_nCreated = 0;
                m_strTitle = FrameWork.Messages.Mess("@MSG_ACCEPTEDCHALLENGE").ToUpper();
				return ">ImageLoader:challenge_accepted";
			}else {
				if (IsIncoming) {
					if (m_nToBeChallengedId > 1 && m_nChallengerId > 1) {
						return ">ImageLoader:challenge_for_all_roundtrip";
					}else if (GetWithDucatsStake()) {
						return ">ImageLoader:challenge_with_ducats";
					}else if (m_clockParams.GetNStartMins() <= 2) {
						return ">ImageLoader:challenge_for_all_blitz";
					}else if (m_clockParams.GetNStartMins() >= 25) {
						return ">ImageLoader:challenge_for_all25";
					}
                    return ">ImageLoader:challenge_for_all";
				}else {
					return ">ImageLoader:challenge_waiting";
				}
			}
		}
        public bool Rated { get { return GetRated(); } set { SetRated(value); } }
		/// <summary>
		/// Same lookup as ChallengerRating, but returns 0 when no rating object is set.
		/// </summary>
		public int ChallengerElo
		{
            get { if (m_rating == null) return 0; return m_rating.GetElo(m_ratingType); }
		}
        
        public ClockParams ClockParams { get { return m_clockParams; } set { m_clockParams = value; } }
        public int Flags { get{ return m_nFlags; } set { m_nFlags = value; } }
        public ClockRange ClockRange { get { return m_clockRange; } set { m_clockRange = value; } }
        public int TickCount { get { return m_nCreated; } set { m_nCreated = value; } }
        /// <summary>
        /// Compares elapsed milliseconds with the live time: an item created at tick 1000 with 60
        /// seconds of live time expires once the tick passes 61000.
        /// </summary>
        public bool IsExpired() { 
            return Environment.TickCount - m_nCreated > m_nLiveTimeSeconds * 1000; 
        }

        public override string ToString()
        {
            return string.Format(A.StringTable.Get(6657), m_strTitle, ClockParams, Rated);
        }
        public int GetLiveTimeSecs() { return m_nLiveTimeSeconds; }

        /// <summary>
        /// Equality uses ids and clock only, and so does GetHashCode.
        /// </summary>
        public override bool Equals(Object _obj)
        {
            ChallengeItem pOther = _obj as ChallengeItem;
            if (pOther != null) {
                if (pOther.m_nChallengerId == m_nChallengerId
                    && pOther.m_nToBeChallengedId == m_nToBeChallengedId)
                    return pOther.m_clockParams.Equals(m_clockParams);
            }
            return false;
        }

        /// <summary>
        /// XOR does not depend on order, so items 10 to 20 and 20 to 10 with the same clock get the
        /// same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return m_nChallengerId ^ m_nToBeChallengedId ^ m_clockParams.GetHashCode();
        }

        public RatingType RatingType
        {
          get { return m_ratingType; }
        }

        public bool IsDeclined { get { return Status == TYPE_DECLINE_CHALLENGE; } }
    }

}
