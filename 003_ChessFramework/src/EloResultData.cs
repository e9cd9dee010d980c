/*
 * Keeps a player's rated game results and per-type statistics, and turns them into ratings by
 * replaying games through the Elo formula. Rating types map to array slots through GetArrayIndex,
 * and GetRatingTypeOfIndex maps slots back when defaults are filled in. GetRatingAfterNGames and
 * CalcAllRatings start from the slot's start Elo and apply RateSingleGame once per listed game of
 * that type. Serialization writes the result list and then a versioned block of slot statistics;
 * reading restores the list first, because missing statistics are rebuilt from it.
 */
using System;
using FrameWork;

namespace ChessFrameWork {

	// Ergebnisliste für Elo-Bewertung
	public class EloResultData : SocketMessageable
	{
	public EloResultData (CSocketsMessage _msg) : base (_msg)
	{
		
	}

        /// <summary>
        /// Capacity of the list made by the parameterless constructor. ReadFromDataBuffer also
        /// rejects totals at or above this value.
        /// </summary>
        public int ELODATA_MAX_SIZE = 2000;
		public EloResultData ()
		{
			m_apResults = new EloResultItem[ELODATA_MAX_SIZE];
			Init ();
		}

		/// <summary>
		/// Largest rating change per game before acceleration.
		/// </summary>
		static public double CHANGE = 34.0;
		/// <summary>
		/// Takes the value CHANGE has when the type is set up; changing CHANGE later leaves this
		/// value as it was.
		/// </summary>
		static public double COMPUTER_CHANGE = CHANGE;
		static public double ACCELERATED_RATING = 20.0;
		static public double ACCELERATED_MAX = 5.0;
		/// <summary>
		/// 20 / (5 - 1) = 5. For non-computer types, RateSingleGame multiplies the change by 5 -
		/// nGame / 5 during the first 20 games: 5 at game 0, 3 at game 10, 1.2 at game 19.
		/// </summary>
		static public double ACCELERATED_SPREAD = ACCELERATED_RATING / (ACCELERATED_MAX - 1.0);
		
		/// <summary>
		/// Resets every slot to no games, no rating and no last game, with the start Elo chosen by
		/// GetStartElo.
		/// </summary>
		public void Init ()
		{
			for (int k = 0; k < (int)EloConsts.ELOREPORT_TYPE_NB; k++) {
				m_anNbGames[k] = 0;
				m_anLastRating[k] = 0;
				m_adStartElo[k] = GetStartElo (GetRatingTypeOfIndex (k));
				m_aLastGame [k] = 0;
			}
		}
		
		/// <summary>
		/// Variant flags win over all others, and within each branch the tests run in order. A
		/// computer type with both SLOW and BULLET therefore maps to engine slow. Any type matching
		/// no test, including 0, lands in the blitz slot.
		/// </summary>
		static public int GetArrayIndex (RatingType eType)
		{
			if ((eType & RatingType.VARIANTS) != 0) {
				if ((eType & RatingType.VARIANT_CHESS_960) != 0)
					return (int)EloConsts.ELOREPORT_TYPE_CHESS_960;
				if ((eType & RatingType.VARIANT_GIVEAWAY) != 0)
					return (int)EloConsts.ELOREPORT_TYPE_GIVEAWAY;
				if ((eType & RatingType.VARIANT_TWIN_CHESS) != 0)
					return (int)EloConsts.ELOREPORT_TYPE_TWIN_CHESS;
                if ((eType & RatingType.VARIANT_OUK_CHATRANG) != 0)
                    return (int)EloConsts.ELOREPORT_TYPE_OUK_CHATRANG;
			} else {
				if ((eType & RatingType.COMPUTER) != 0) {
					if ((eType & RatingType.SLOW) != 0)
						return (int)EloConsts.ELOREPORT_TYPE_ENGINE_SLOW;
                    if ((eType & RatingType.BULLET) != 0)
                        return (int)EloConsts.ELOREPORT_TYPE_ENGINE_BULLET;
					return (int)EloConsts.ELOREPORT_TYPE_ENGINE;
				}
				if ((eType & RatingType.CENTAUR) != 0)
					return (int)EloConsts.ELOREPORT_TYPE_CENTAUR;
				if ((eType & RatingType.BULLET) != 0)
					return (int)EloConsts.ELOREPORT_TYPE_BULLET;
				if ((eType & RatingType.BLITZ) != 0)
					return (int)EloConsts.ELOREPORT_TYPE_BLITZ;
				if ((eType & RatingType.SLOW) != 0)
					return (int)EloConsts.ELOREPORT_TYPE_SLOW;
			}
			return (int)EloConsts.ELOREPORT_TYPE_BLITZ;
		}

		public override void WriteToDataBuffer (DataBuffer _pDataBuf)
		{
			// Both totals are written so a reader can size its array; the item count is capped by
			// the total.
			_pDataBuf.WriteInt (m_nTotalResults);
			_pDataBuf.WriteInt (Math.Min (m_nNumResults, m_nTotalResults));
			int i = 0;
			for (; i < Math.Min(m_nNumResults, m_nTotalResults); i++) {
				m_apResults [i].WriteToDataBuffer (_pDataBuf);
			}
			// Per-type stats go in a versioned block: types 0–4 first, then types 5–9, each as
			// (games, last rating) pairs, then start Elo values, then last-game dates; type 10
			// (engine bullet) last, so readers of the block without it skip it.
			using (_pDataBuf.BeginWrite ()) {
				for (i = 0; i < 5; i++) {
					_pDataBuf.WriteInt (m_anNbGames [i]);
					_pDataBuf.WriteInt (m_anLastRating [i]);
				}
				for (i = 0; i < 5; i++) {
					_pDataBuf.WriteDouble (m_adStartElo [i]);
				}
				for (i = 0; i < 5; i++) {
					_pDataBuf.WriteInt (m_aLastGame [i]);
				}
				for (i = 5; i < 10; i++) {
					_pDataBuf.WriteInt (m_anNbGames [i]);
					_pDataBuf.WriteInt (m_anLastRating [i]);
				}
				for (i = 5; i < 10; i++) {
					_pDataBuf.WriteDouble (m_adStartElo [i]);
				}
				for (i = 5; i < 10; i++) {
					_pDataBuf.WriteInt (m_aLastGame [i]);
				}
				i = (int)EloConsts.ELOREPORT_TYPE_ENGINE_BULLET;
				_pDataBuf.WriteInt (m_anNbGames [i]);
				_pDataBuf.WriteInt (m_anLastRating [i]);
				_pDataBuf.WriteDouble (m_adStartElo [i]);
				_pDataBuf.WriteInt (m_aLastGame [i]);
			}
		}

		public override bool ReadFromDataBuffer (DataBuffer _pDataBuf)
		{
			int numtot = _pDataBuf.ReadInt ();
            // A total outside 0 to ELODATA_MAX_SIZE - 1 fails after only that int has been read.
            if (numtot < ELODATA_MAX_SIZE) {
                if (numtot >= 0) {
                    // The array is replaced only when it must grow; otherwise existing items are
                    // reused and filled in place.
                    if (numtot > m_nTotalResults) {
                        m_apResults = null;
                        m_apResults = new EloResultItem[numtot];
                    }
                    m_nTotalResults = numtot;
                    m_nNumResults = _pDataBuf.ReadInt();
                    if (m_nNumResults > m_nTotalResults) {
                        m_nNumResults = m_nTotalResults;
                    }
                    // Items are read only when the total is positive.
                    if (((m_nTotalResults > 0) && (m_nNumResults >= 0)) && (m_nNumResults <= m_nTotalResults)) {
                        int j = 0;
                        for (int k1 = 0; k1 < m_nNumResults; k1++) {
                            if (m_apResults[j] == null) {
                                m_apResults[j] = new EloResultItem();
                            }
                            m_apResults[j].ReadFromDataBuffer(_pDataBuf);
                            j++;
                        }
                        m_nNumResults = j;
                    }
                    // The block's length tells whether it holds the engine bullet slot.
                    int nBlockEnd = _pDataBuf.GetPos() + 4 + _pDataBuf.ReadInt();
                    _pDataBuf.SetPos(_pDataBuf.GetPos() - 4);
                    using (_pDataBuf.BeginRead()) {
                        for (int l = 0; l < 5; l++) {
                            m_anNbGames[l] = _pDataBuf.ReadInt();
                            m_anLastRating[l] = _pDataBuf.ReadInt();
                            // A stored value of 0 means unknown. Game counts and ratings are then
                            // rebuilt from the result list, so those loops must run after the
                            // results have been read, and ratings after the start Elo values.
                            if (m_anNbGames[l] == 0) {
                                m_anNbGames[l] = CountGamesOfType(GetRatingTypeOfIndex(l));
                            }
                        }
                        for (int l = 0; l < 5; l++) {
                            m_adStartElo[l] = _pDataBuf.ReadDouble();
                            if (m_adStartElo[l] == 0.0) {
                                m_adStartElo[l] = GetStartElo(GetRatingTypeOfIndex(l));
                            }
                            if (m_anLastRating[l] == 0) {
                                m_anLastRating[l] = GetRating(GetRatingTypeOfIndex(l));
                            }
                        }
                        for (int l = 0; l < 5; l++) {
                            m_aLastGame[l] = _pDataBuf.ReadInt();
                        }
                        // Slots 5 to 9 repeat the same pattern and defaults as slots 0 to 4.
                        for (int l = 5; l < 10; l++) {
                            m_anNbGames[l] = _pDataBuf.ReadInt();
                            m_anLastRating[l] = _pDataBuf.ReadInt();
                            if (m_anNbGames[l] == 0) {
                                m_anNbGames[l] = CountGamesOfType(GetRatingTypeOfIndex(l));
                            }
                        }
                        for (int l = 5; l < 10; l++) {
                            m_adStartElo[l] = _pDataBuf.ReadDouble();
                            if (m_adStartElo[l] == 0.0) {
                                m_adStartElo[l] = GetStartElo(GetRatingTypeOfIndex(l));
                            }
                            if (m_anLastRating[l] == 0) {
                                m_anLastRating[l] = GetRating(GetRatingTypeOfIndex(l));
                            }
                        }
                        for (int l = 5; l < 10; l++) {
                            m_aLastGame[l] = _pDataBuf.ReadInt();
                        }
                        // The engine bullet slot comes last, and only in data written with it;
                        // without it, its values are unknown (0) as above.
                        int b = (int)EloConsts.ELOREPORT_TYPE_ENGINE_BULLET;
                        bool bStored = _pDataBuf.GetPos() < nBlockEnd;
                        m_anNbGames[b] = bStored ? _pDataBuf.ReadInt() : 0;
                        m_anLastRating[b] = bStored ? _pDataBuf.ReadInt() : 0;
                        m_adStartElo[b] = bStored ? _pDataBuf.ReadDouble() : 0.0;
                        m_aLastGame[b] = bStored ? _pDataBuf.ReadInt() : 0;
                        if (m_anNbGames[b] == 0) {
                            m_anNbGames[b] = CountGamesOfType(GetRatingTypeOfIndex(b));
                        }
                        if (m_adStartElo[b] == 0.0) {
                            m_adStartElo[b] = GetStartElo(GetRatingTypeOfIndex(b));
                        }
                        if (m_anLastRating[b] == 0) {
                            m_anLastRating[b] = GetRating(GetRatingTypeOfIndex(b));
                        }
                    }
                    return true;
                }
            }
			return false;
		}

		/// <summary>
		/// Adds a game at the end of the list and counts it for its type.
		/// </summary>
		public void AddResult (EloResultItem _item)
		{
			// The array is not grown here, so the list must have room for one more item. The total
			// follows the count, so the next write emits every item.
			m_apResults [m_nNumResults++] = _item;
			m_nTotalResults = m_nNumResults;
			m_anNbGames [GetArrayIndex (_item.Type)]++;
		}

		/// <summary>
		/// Matches the stored type exactly, not through GetArrayIndex. Type 0 gives 0.
		/// </summary>
		public int CountGamesOfType (RatingType eType)
		{
			if (eType == 0)
				return 0;
			int j = 0;
			for (int k = 0; k < this.m_nNumResults; k++) {
				if (this.m_apResults [k].Type == eType)
					j++;
			}
			return j;
		}
	
		/// <summary>
		/// Maps slot numbers 0 to 10 back to rating types for defaults and counts. Any other number
		/// gives 0, which the counting and rating methods treat as no type.
		/// </summary>
		public RatingType GetRatingTypeOfIndex (int n)
		{
			switch (n) {
			case 0:
				return RatingType.BULLET;
			case 1:
				return RatingType.BLITZ;
			case 2:
				return RatingType.SLOW;
			case 3:
				return RatingType.ENGINE;
			case 4:
				return RatingType.CENTAUR;
			case 5:
				return RatingType.ENGINE_SLOW;
			case 6:
				return RatingType.CHESS_960;
			case 7:
				return RatingType.GIVEAWAY;
			case 8:
				return RatingType.TWIN_CHESS;
            case 9:
                return RatingType.OUK_CHATRANG;
            case 10:
                return RatingType.ENGINE_BULLET;
			default:
				return 0;
			}
		}
	
		/// <summary>
		/// Passing the full list length replays every game of the type.
		/// </summary>
		public int GetRating (RatingType eType) { return GetRatingAfterNGames (eType, m_nNumResults) ; }

		/// <summary>
		/// Replays at most n games of the type and rounds by adding 0.5 before truncating.
		/// </summary>
		public int GetRatingAfterNGames (RatingType eType, int n)
		{
			if (eType == 0)
				return 0;
			int nn = CountGamesOfType (eType);
			int index = GetArrayIndex (eType);
			double fElo = m_adStartElo[index];
			// Uses the stored game count when it is larger than the listed one, and returns 0
			// below 3 games.
			int t = this.m_anNbGames [index];
			if (t < nn)
				t = nn;
			if (t < 3)
				return 0;
			int j = 0;
			for (int k = 0; k < this.m_nNumResults && j < n; k++) {
				if (m_apResults [k].Type == eType) {
					// Games stored beyond the listed ones count as earlier games, so acceleration
					// follows the total. With 25 stored and 10 listed, the first listed game is
					// number 15 and gets a factor of 5 - 15 / 5 = 2.
					fElo = RateOneGame (fElo, j + t - nn, k, eType);
					j++;
				}
			}
			// With no listed game of the type, the result is 0 even though a start Elo exists.
			if ((j > 0) || (nn != 0))
				return (int)(fElo + 0.5);
			return 0;
		}

		/// <summary>
		/// Converts the stored half-point result (0, 1 or 2) to 0, 0.5 or 1 and rates game i of the
		/// list.
		/// </summary>
		public double RateOneGame (double fOldRating, int nGame, int i, RatingType eType)
		{
			int nOppElo = m_apResults [i].GetOppElo ();
			double fGameResult = m_apResults [i].GetResult () * 0.5;
			return RateSingleGame (fOldRating, nGame, nOppElo, fGameResult, eType);
		}
		
		static public double RateSingleGame (double fOldRating, int nGame, int nOppElo, double fGameResult, RatingType eType)
		{
			bool bComputer = (eType & RatingType.COMPUTER) != 0;
			bool bNormal = !bComputer;
			double fDMax = bComputer ? COMPUTER_CHANGE : CHANGE;
			double fAcc = (bNormal && nGame < ACCELERATED_RATING) ? ACCELERATED_MAX - nGame / ACCELERATED_SPREAD : 1.0;
			// Expected score against the opponent: equal ratings give 0.5, and a 400-point lead
			// gives about 0.91.
			double fExpectedResult = 1.0 - 1.0 / (1.0 + Math.Pow (10.0, (fOldRating - nOppElo) / 400.0));
			// Example: 1580 beating a 1580 opponent in game 0 of a normal type gives 1580 + 34 * 5
			// * 0.5 = 1665.
			return fOldRating + (fDMax * fAcc * (fGameResult - fExpectedResult));
		}

		public int GetStartElo (RatingType eType)
		{
			// Types with a computer or centaur bit start at 2400, all others at 1580.
			if ((eType & (RatingType.COMPUTER | RatingType.CENTAUR)) != 0)
				return 2400;
			return 1580;
		}
	
		/// <summary>
		/// Average score per game, from 0 to 1. Results 2, 1 and 0 give 1.5 points over 3 games, so
		/// 0.5.
		/// </summary>
		public float GetPerformance (RatingType _type)
		{
			int res = 0;
			int ngames = 0;
			for (int i = 0; i < m_nNumResults; i++) {
				EloResultItem item = m_apResults [i];
				if (item.Type == _type) {
					ngames++;
					res += item.ResInt;
				}
			}
			if (ngames > 0)
				return (0.5f * res) / ngames;
			return 0f;
		}
	
		/// <summary>
		/// Total points scored in games of exactly this type.
		/// </summary>
		public float GetPoints (RatingType _type)
		{
			int res = 0;
			for (int i = 0; i < m_nNumResults; i++) {
				EloResultItem item = m_apResults [i];
				if (item.Type == _type) {
					res += item.ResInt;
				}
			}
			return 0.5f * res;
		}
	
		/// <summary>
		/// Integer average of the opponents' Elo, truncated; 0 when there are no games.
		/// </summary>
		public int GetAvgOppElo (RatingType _type)
		{
			int res = 0;
			int ngames = 0;
			for (int i = 0; i < m_nNumResults; i++) {
				EloResultItem item = m_apResults [i];
				if (item.Type == _type) {
					ngames++;
					res += item.OppElo;
				}
			}
			if (ngames > 0) {
				return res / ngames;
			}
			return 0;
		}
	
		/// <summary>
		/// Returns nn + 1 ratings: entry 0 is the start Elo and entry i the rating after the i-th
		/// listed game. It uses Math.Round and has no three-game minimum, so its last entry can
		/// differ from GetRating.
		/// </summary>
		public int[] CalcAllRatings (RatingType _type)
		{
			int nn = CountGamesOfType (_type);
			int[] anRatings = new int[nn + 1];
			double fElo = m_adStartElo [GetArrayIndex (_type)];
			anRatings [0] = (int)Math.Round (fElo);
			int t = m_anNbGames [GetArrayIndex (_type)];
			if (t < nn)
				t = nn;
			int hc = 0;
			for (int i = 0; i < m_nNumResults; i++) {
				if (m_apResults [i].Type == _type) {
					fElo = RateOneGame (fElo, hc + t - nn, i, _type);
					anRatings [++hc] = (int)Math.Round (fElo);
				}
			}
			return anRatings;
		}
	
		public void GetResults (RatingType _type, out int _wins, out int _draws, out int _loses)
		{
			_wins = _draws = _loses = 0;
			for (int i = 0; i < m_nNumResults; i++) {
				EloResultItem item = m_apResults [i];
				if (item.Type == _type) {
					// Result values follow the stored half-point code: BLACK_WINS (0) is a loss, and
					// WHITE_WINS and DRAW map to win and draw.
					if (item.Result == GameResult.WHITE_WINS) {
						_wins++;
					} else if (item.Result == GameResult.BLACK_WINS) {
						_loses++;
					} else if (item.Result == GameResult.DRAW) {
						_draws++;
					}
				}
			}
		}

		/// <summary>
		/// Wraps the stored last-game value in a CBDate; the value stays 0 until it is set by
		/// reading.
		/// </summary>
		public CBDate GetLastGame (RatingType _type)
		{
			return new CBDate (this.m_aLastGame [EloResultData.GetArrayIndex (_type)]);
		}
	
		/// <summary>
		/// Looks only at the listed games, not at the stored game count.
		/// </summary>
		public bool HasRating (RatingType _type)
		{
			return CountGamesOfType (_type) > 0;
		}

		/// <summary>
		/// Number of items written, and the size used when reading; m_nNumResults is the number of
		/// valid items.
		/// </summary>
		private int m_nTotalResults;
		private int m_nNumResults;
		private EloResultItem[] m_apResults;
		/// <summary>
		/// Per-slot arrays, indexed by GetArrayIndex.
		/// </summary>
		private int[] m_anNbGames = new int[(int)EloConsts.ELOREPORT_TYPE_NB];
		private int[] m_anLastRating = new int[(int)EloConsts.ELOREPORT_TYPE_NB];
		private double[] m_adStartElo = new double[(int)EloConsts.ELOREPORT_TYPE_NB];
		private int[] m_aLastGame = new int[(int)EloConsts.ELOREPORT_TYPE_NB];
	}

}
