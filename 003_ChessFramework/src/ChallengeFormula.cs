/*
 * Holds a player's filter for incoming challenges: an Elo range, a total-time range, an increment
 * range, a minimum rank, a minimum ducats amount and a bit set of options. SetDefaults fills in
 * wide starting values. SetByCommandId turns a strength or clock choice into concrete ranges.
 * PrepareFor derives the ranges from an existing challenge and then reapplies the strength choice.
 * CheckChallenge tests a ChallengeItem against the stored ranges and flags. The flags, ranges,
 * rank and ducats are serialized in one fixed order, while the strength and clock types live only
 * in memory.
 */
using System;
using FrameWork;

namespace ChessFrameWork
{
    /**
	 * Describes acceptable properties of challenge
	 */

	public class ChallengeFormula : FrameWork.SocketMessageable, FrameWork.ICloneReadWritable
	{
        /// <summary>
        /// GetUserMsgType returns this message type, and SetByCommandId switches on the two command
        /// ids below.
        /// </summary>
        private const int MSG_TYPE_CHALLENGE_FORMULA = 2;
        public const int COMMAND_STRENGTH = 65;
        public const int COMMAND_CLOCK = 66;

        private FrameWork.Range m_eloRange;
        private FrameWork.Range m_totalTimeRange;
        private FrameWork.Range m_incrementRange;
        private short m_nMinRank;
        private short m_nMinDucats;
        /// <summary>
        /// strengthType and clockType back the m_eStrengthType and m_eClockType properties; neither
        /// is written to the buffer or compared by Equals.
        /// </summary>
        private FormulaStrengthType strengthType;
        private FormulaClockType clockType;
        private FormulaFlags m_flags;

        /// <summary>
        /// USER_ELO is the fallback Elo for SetByCommandId when the user has no rating or the
        /// lookup gives 0. Each DEL pair below is added to that Elo to give the low and high ends
        /// of the accepted opponent range for one strength choice.
        /// </summary>
        private readonly int USER_ELO = 1400;
        private readonly int DEL_WEAK_1 = -600;
        private readonly int DEL_WEAK_2 = -1;
        private readonly int DEL_WEAKER1 = -400;
        private readonly int DEL_WEAKER2 = 30;
        private readonly int DEL_EQUAL_1 = -180;
        private readonly int DEL_EQUAL_2 = 150;
        private readonly int DEL_STRONGER1 = -40;
        private readonly int DEL_STRONGER2 = 300;
        private readonly int DEL_STRONG_1 = 1;
        private readonly int DEL_STRONG_2 = 2000;

		/// <summary>
		/// The placeholder ranges are replaced by SetDefaults, which fixes the state that IsDefault
		/// compares against.
		/// </summary>
		public ChallengeFormula() 
		{
            m_eloRange = new FrameWork.Range(0, 0);
            m_totalTimeRange = new FrameWork.Range(0, 0);
            m_incrementRange = new FrameWork.Range(0, 0);
            SetDefaults();
		}
		
		public void SetDefaults()
		{
			// Clearing the flags first means only the options switched on below end up set,
			// whatever the formula held before.
			m_flags = FormulaFlags.NONE;
			Activated = true;
			PlaysRated = true;
			PlaysUnrated = true;
			WithDucats = true;
            NoEngines = false;
            NoCentaurs = false;
            FastConnectionsOnly = false;
            SetPlayer_Elo_Range(new FrameWork.Range(0, 3500));
            Set_TotalTime_Range(new FrameWork.Range(1, 120));
            Set_Increment_Range(new FrameWork.Range(0, 100));
			SetWithNetMeeting(false);
			m_nMinDucats = 1;
			m_nMinRank = 0;
            m_eStrengthType = FormulaStrengthType.ANYBODY;
            m_eClockType = FormulaClockType.ANYCLOCK;
		}

        protected override int GetUserMsgType() { return MSG_TYPE_CHALLENGE_FORMULA; }

		/// <summary>
		/// Compares only the flags, the three ranges, the minimum rank and the minimum ducats, so
		/// two formulas that differ only in strength or clock type are equal.
		/// </summary>
		public override bool Equals(Object obj)
		{
			if (obj == null) {
				return false;
			}
			if (!(obj is ChallengeFormula)) {
				return false;
			}
			ChallengeFormula rOther = (ChallengeFormula)obj;
			if (rOther.m_flags != m_flags) {
				return false;
			}
			if (!m_eloRange.Equals(rOther.m_eloRange))
			{
				return false;
			}
            if (!m_incrementRange.Equals(rOther.m_incrementRange))
			{
				return false;
			}
            if (!m_totalTimeRange.Equals(rOther.m_totalTimeRange))
			{
				return false;
			}
			if (m_nMinRank != rOther.m_nMinRank) {
				return false;
			}
			if (m_nMinDucats != rOther.m_nMinDucats) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Builds a fresh default formula and compares with Equals, so a formula whose only change
		/// is its strength or clock type still counts as default.
		/// </summary>
		public bool IsDefault
		{
			get
			{
				ChallengeFormula rDefault = new ChallengeFormula();
				return Equals(rDefault);
			}
		}

		/// <summary>
		/// Writes nine values in the order ReadFromDataBuffer reads them back; the range ends are
		/// cast to short, so they must fit in 16 bits to survive the round trip.
		/// </summary>
		public override void WriteToDataBuffer(FrameWork.DataBuffer _pDataBuf)
		{
            using (_pDataBuf.BeginWrite())
            {
                _pDataBuf.WriteShort((short)m_eloRange.Min);
                _pDataBuf.WriteShort((short)m_eloRange.Max);
                _pDataBuf.WriteShort((short)m_totalTimeRange.Min);
                _pDataBuf.WriteShort((short)m_totalTimeRange.Max);
                _pDataBuf.WriteShort((short)m_incrementRange.Min);
                _pDataBuf.WriteShort((short)m_incrementRange.Max);
                _pDataBuf.WriteShort(m_nMinRank);
                _pDataBuf.WriteInt((int)m_flags);
                _pDataBuf.WriteShort(m_nMinDucats);
            }
		}

		/// <summary>
		/// Reads the fields in the same order WriteToDataBuffer wrote them, reports true, and
		/// leaves the strength and clock types unchanged.
		/// </summary>
		public override bool ReadFromDataBuffer(FrameWork.DataBuffer _pDataBuf)
		{
			using (_pDataBuf.BeginRead()) {
				m_eloRange.Min = _pDataBuf.ReadShort();
                m_eloRange.Max = _pDataBuf.ReadShort();
                m_totalTimeRange.Min = _pDataBuf.ReadShort();
                m_totalTimeRange.Max = _pDataBuf.ReadShort();
                m_incrementRange.Min = _pDataBuf.ReadShort();
                m_incrementRange.Max = _pDataBuf.ReadShort();
				m_nMinRank = _pDataBuf.ReadShort();
                m_flags = (FormulaFlags)_pDataBuf.ReadInt();
				m_nMinDucats = _pDataBuf.ReadShort();
                return true;
			}
		}

        /// <summary>
        /// Maps a clock choice to the rating pool used for the Elo lookup: BULLET and SLOW map to
        /// their own pools, and every other value, including ANYCLOCK and UNDEFINED, falls through
        /// to BLITZ.
        /// </summary>
        private RatingType AdaptClockToRating(FormulaClockType _clockType) {
            switch (_clockType) { 
                case FormulaClockType.BULLET: return RatingType.BULLET; 
                case FormulaClockType.FASTBLITZ: 
                case FormulaClockType.BLITZINCREMENT: 
                default: 
                    return RatingType.BLITZ;
                case FormulaClockType.SLOW: return RatingType.SLOW; 
            }
        }

        /// <summary>
        /// Applies one menu choice, then recomputes the Elo range from the current strength type,
        /// so a clock choice also refreshes the Elo window for the new rating pool.
        /// </summary>
        public void SetByCommandId(int nCommandId, int nChoice, EloRating rUserRating)
		{
            // This flag is cleared on every call; only the BULLET and FASTBLITZ clock choices set
            // it again.
            FastConnectionsOnly = false;
			switch (nCommandId) {
                case COMMAND_STRENGTH:
                    m_eStrengthType = (FormulaStrengthType)nChoice;
					break;
				case COMMAND_CLOCK:
                    m_eClockType = (FormulaClockType)nChoice;
                    // Any clock command also switches PlaysRated on.
                    PlaysRated = true;
                    switch (nChoice) {
                        case (int)FormulaClockType.BULLET:
                            FastConnectionsOnly = true;
                            // Each preset range is stored as a Clone(), because ReadFromDataBuffer
                            // later sets Min and Max on whatever range object is stored.
                            Set_TotalTime_Range(PredefinedClockRanges.BULLET_TIME.Clone());
                            Set_Increment_Range(PredefinedClockRanges.BULLET_INC.Clone());
                            break;
                        case (int)FormulaClockType.FASTBLITZ:
                            FastConnectionsOnly = true;
                            Set_TotalTime_Range(PredefinedClockRanges.FAST_BLITZ_TIME.Clone());
                            Set_Increment_Range(PredefinedClockRanges.FAST_BLITZ_INC.Clone());
                            break;
                        case (int)FormulaClockType.BLITZ:
                            Set_TotalTime_Range(PredefinedClockRanges.BLITZ_TIME.Clone());
                            Set_Increment_Range(PredefinedClockRanges.BLITZ_INC.Clone());
                            break;
                        case (int)FormulaClockType.BLITZINCREMENT:
                            Set_TotalTime_Range(PredefinedClockRanges.BLITZ_INC_TIME.Clone());
                            Set_Increment_Range(PredefinedClockRanges.BLITZ_INC_INC.Clone());
                            break;
                        case (int)FormulaClockType.SLOW:
                            Set_TotalTime_Range(PredefinedClockRanges.SLOW_TIME.Clone());
                            Set_Increment_Range(PredefinedClockRanges.SLOW_INC.Clone());
                            break;
                        case (int)FormulaClockType.ANYCLOCK:
                            Set_TotalTime_Range(new FrameWork.Range(1, 120));
                            Set_Increment_Range(new FrameWork.Range(0, 60));
                            break;
                        // An unknown clock value keeps the current time ranges, but the cast value
                        // is still stored in m_eClockType.
                        default:
						break;
					}
					break;
				default:
					break;
			}
            // The Elo stays USER_ELO unless the rating has a value. When no clock type has been
            // chosen, the rating pool is guessed from the current time ranges through
            // GetClockPresetNum.
            int nElo = USER_ELO;
            if (rUserRating.HasRating())
            {
                FormulaClockType eCT = m_eClockType;
                if (eCT == FormulaClockType.UNDEFINED)
                    eCT = (FormulaClockType)GetClockPresetNum();
                nElo = rUserRating.GetElo(AdaptClockToRating(eCT));
            }
            // A looked-up Elo of 0 is treated the same as having no rating.
            if (nElo == 0)
                nElo = USER_ELO;
			// Example with nElo 1400: STRONGER gives 1401..3400, STRONGEREQUAL 1360..1700, EQUAL
			// 1220..1550, WEAKEREQUAL 1000..1430 and WEAKER 800..1399. A strength value with no
			// case leaves the Elo range as it was.
			switch (m_eStrengthType)
			{
				case FormulaStrengthType.STRONGER: 
				{
                    SetPlayer_Elo_Range(new FrameWork.Range(nElo + DEL_STRONG_1, nElo + DEL_STRONG_2));
					break;
				}
                case FormulaStrengthType.STRONGEREQUAL:
                    {
                        SetPlayer_Elo_Range(new FrameWork.Range(nElo + DEL_STRONGER1, nElo + DEL_STRONGER2));
                        break;
                    }
				case FormulaStrengthType.EQUAL:
				{
                    SetPlayer_Elo_Range(new FrameWork.Range(nElo + DEL_EQUAL_1, nElo + DEL_EQUAL_2));
					break;
				}
				case FormulaStrengthType.WEAKEREQUAL:
                    {
                        SetPlayer_Elo_Range(new FrameWork.Range(nElo + DEL_WEAKER1, nElo + DEL_WEAKER2));
                        break;
                    }
                case FormulaStrengthType.WEAKER:
				{
                    SetPlayer_Elo_Range(new FrameWork.Range(nElo + DEL_WEAK_1, nElo + DEL_WEAK_2));
                    // WEAKER and ANYBODY switch PlaysUnrated on; the other strength choices leave
                    // it unchanged.
                    PlaysUnrated = true;
					break;
				}
				case FormulaStrengthType.ANYBODY:
				{
					PlaysUnrated = true;
                    SetPlayer_Elo_Range(new FrameWork.Range(0, 3500));
					break;
				}
			}
		}

		/// <summary>
		/// Each option property below reads or updates one bit of m_flags and leaves the other bits
		/// as they are.
		/// </summary>
		public bool Activated
		{
			get
			{
				return (m_flags.HasFlag(FormulaFlags.ACTIVATED));
			}
			set
			{
                m_flags = m_flags.Set(FormulaFlags.ACTIVATED, value);
			}
		}
		public bool PlaysRated
		{
			get
			{
                return (m_flags.HasFlag(FormulaFlags.PLAYSRATED));
			}
			set
			{
                m_flags = m_flags.Set(FormulaFlags.PLAYSRATED, value);
			}
		}
		public bool PlaysUnrated
		{
			get
			{
                return (m_flags.HasFlag(FormulaFlags.PLAYSUNRATED));
			}
			set
			{
                m_flags = m_flags.Set(FormulaFlags.PLAYSUNRATED, value);
			}
		}
		public bool WithDucats
		{
			get
			{
                return (m_flags.HasFlag(FormulaFlags.WITHDUCATS));
			}
			set
			{
                m_flags = m_flags.Set(FormulaFlags.WITHDUCATS, value);
			}
		}
        public bool NoEngines
        {
            get
            {
                return (m_flags.HasFlag(FormulaFlags.NOENGINES));
            }
            set
            {
                m_flags = m_flags.Set(FormulaFlags.NOENGINES, value);
            }
        }
        public bool NoCentaurs
        {
            get
            {
                return (m_flags.HasFlag(FormulaFlags.NOCENTAURS));
            }
            set
            {
                m_flags = m_flags.Set(FormulaFlags.NOCENTAURS, value);
            }
        }
        public bool FastConnectionsOnly
        {
            get
            {
                return (m_flags.HasFlag(FormulaFlags.FASTCONNECTIONS_ONLY));
            }
            set
            {
                m_flags = m_flags.Set(FormulaFlags.FASTCONNECTIONS_ONLY, value);
            }
        }
		public bool GetWithNetMeeting()
		{
            return (m_flags.HasFlag(FormulaFlags.WITHNETMEETING));
		}

		public void SetWithNetMeeting(bool b)
		{
            m_flags = m_flags.Set(FormulaFlags.WITHNETMEETING, b);
		}
		public bool GetTypeEngine()
		{
			return (m_flags.HasFlag(FormulaFlags.TYPE_ENGINE));
		}

		/// <summary>
		/// Returns whether a challenge passes this filter. An inactive formula accepts everything.
		/// Otherwise the challenge's rated or unrated mode must be permitted, and a ducats stake
		/// must be allowed if the challenge has one. Its start minutes and increment seconds must
		/// lie inside the time ranges, and it may use NetMeeting only if that is allowed. Finally,
		/// the challenger's Elo must lie inside the Elo range.
		/// </summary>
		public bool CheckChallenge(ChallengeItem rChallengeItem)
		{
			if (!Activated) {
				return true;
			}
			if (rChallengeItem.GetRated()) {
				if (!PlaysRated) {
					return false;
				}
			}
			if (!rChallengeItem.GetRated()) {
				if (!PlaysUnrated) {
					return false;
				}
			}
			if (rChallengeItem.GetWithDucatsStake()) {
				if (!WithDucats) {
					return false;
				}
			}

            if (!m_totalTimeRange.IsInside(rChallengeItem.ClockParams.GetNStartMins()))
			{
				return false;
			}
            if (!m_incrementRange.IsInside(rChallengeItem.ClockParams.GetNIncSecs()))
			{
				return false;
			}
			if (rChallengeItem.GetWithNetMeeting() && !GetWithNetMeeting()) {
				return false;
			}
            // ChallengerRating looks up the challenger's Elo for the challenge's own rating type.
            if (!m_eloRange.IsInside(rChallengeItem.ChallengerRating))
			{
				return false;
			}

			return true;
		}



        /// <summary>
        /// Guesses a clock preset from the midpoints of the two time ranges. The loop keeps the
        /// index of the last breakpoint that the average game seconds exceed: 300 seconds passes 0,
        /// 179 and 240 and gives 2, while 500 seconds gives 3. A result of 3 with a zero midpoint
        /// increment is lowered to 2. The caller casts the number to FormulaClockType.
        /// </summary>
        private int GetClockPresetNum()
        {
            // These are integer midpoints, so the default 1..120 minutes gives 60 and 0..100
            // seconds gives 50.
            int nMinMin = (m_totalTimeRange.Max + m_totalTimeRange.Min) / 2;
            int nMinSec = (m_incrementRange.Max + m_incrementRange.Min) / 2;
            ClockParams pCP = new ClockParams(nMinMin, nMinSec, 0);
            int seconds = pCP.GetAvGameTimeSeconds();
            int[] timeBreakpt = { 0, 179, 240, 360, 900, 9999999 };
            int[] pres = { 0, 1, 2, 3, 4 };
            int res = 0;
            for (int i = 0; i < timeBreakpt.Length; i++)
            {
                if (seconds > timeBreakpt[i])
                {
                    res = pres[i];
                }
            }
            if (res == 3 && nMinSec == 0)
            {
                res = 2;
            }

            return res;
        }

		private void SetPlayer_Elo_Range(FrameWork.Range _rg)
		{
			m_eloRange = _rg;
		}

		private FrameWork.Range Get_TotalTime_Range()
		{
            return m_totalTimeRange;
		}

        private void Set_TotalTime_Range(FrameWork.Range _rg)
		{
            m_totalTimeRange = _rg;
		}

        private FrameWork.Range Get_Increment_Range()
		{
            return m_incrementRange;
		}

        private void Set_Increment_Range(FrameWork.Range _rg)
		{
            m_incrementRange = _rg;
		}

        private short Get_Min_Rank()
		{
            return m_nMinRank;
		}

        public FrameWork.Range EloRange { get { return m_eloRange; } }
        public FrameWork.Range TotalTimeRange { get { return m_totalTimeRange; } }
        public FrameWork.Range IncrementRange { get { return m_incrementRange; } }
        public short MinRank { get { return m_nMinRank; } }
        public short MinDucats { get { return m_nMinDucats; } }
        public FormulaStrengthType m_eStrengthType
        {
            get { return strengthType; }
            set { strengthType = value; }
        }
        public FormulaClockType m_eClockType
        {
            get { return clockType; }
            set { clockType = value; }
        }

        /// <summary>
        /// Fits the formula to an existing challenge. Each range starts at the challenge's value
        /// and widens by its ClockRange, so a 5-minute start with a range of 10 gives 5..15. The
        /// ranges must be set before SetByCommandId, which may derive the rating pool from them.
        /// The rated flags are assigned afterwards so they override the PlaysUnrated it may switch
        /// on. That call also clears FastConnectionsOnly.
        /// </summary>
        public void PrepareFor(ChallengeItem _itm, EloRating _ratingMe)
        {
            m_totalTimeRange = new FrameWork.Range(_itm.ClockParams.StartMins, _itm.ClockParams.StartMins + _itm.ClockRange.Mins);
            m_incrementRange = new FrameWork.Range(_itm.ClockParams.IncSecs, _itm.ClockParams.IncSecs + _itm.ClockRange.Secs);
            SetByCommandId(COMMAND_STRENGTH, (int)m_eStrengthType, _ratingMe);
            PlaysRated = _itm.Rated;
            PlaysUnrated = !_itm.Rated;
            WithDucats = _itm.GetWithDucatsStake();
        }

        /// <summary>
        /// The strength and clock types are neither written by WriteToDataBuffer nor compared by
        /// Equals, so they are assigned from this instance after DeepClone.
        /// </summary>
        public ChallengeFormula Clone()
        {
            ChallengeFormula rClone = this.DeepClone();
            rClone.m_eStrengthType = m_eStrengthType;
            rClone.m_eClockType = m_eClockType;
            return rClone;
        }

        /// <summary>
        /// These two methods only forward to the buffer methods, to satisfy ICloneReadWritable.
        /// </summary>
        public bool CReadFromDataBuffer(FrameWork.DataBuffer _bf)
        {
            return ReadFromDataBuffer(_bf);
        }

        public void CWriteToDataBuffer(FrameWork.DataBuffer _bf) { WriteToDataBuffer(_bf); }
    }


}
