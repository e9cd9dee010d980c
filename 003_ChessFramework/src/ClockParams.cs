/*
 * Describes a chess time control, converts it to milliseconds for a running clock, and sorts it
 * into human or engine rating pools by estimated game length. Three ints hold all state. They are
 * written to and read from the data buffer in one fixed order. Equality and hashing use all three,
 * while the text form shows only start and increment.
 */
using System;
using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    /// A game clock: start minutes, increment seconds and the moves of the first period (0 for
    /// the whole game). Undefined while both times are 0. The rating type follows the average
    /// game time of 40 moves: under 3 minutes bullet, under 15 blitz, else slow.
    /// </summary>
    public class ClockParams : IDataBufferSerializable
    {
        public ClockParams()
        {
        }

        /// <summary>
        /// Copies the three values, so later changes to one clock leave the other as it is.
        /// </summary>
        public ClockParams(ClockParams _src)
            : this(_src.StartMins, _src.IncSecs, _src.Moves)
        {
        }

        public ClockParams(int _nStartMins, int _nIncSecs, int _nMoves)
        {
            StartMins = _nStartMins;
            IncSecs = _nIncSecs;
            Moves = _nMoves;
        }

        public int StartMins { get; set; }
        public int IncSecs { get; set; }
        public int Moves { get; set; }

        public bool IsDefined { get { return StartMins > 0 || IncSecs > 0; } }

        /// <summary>
        /// Milliseconds. The long literal makes the product 64-bit, so a large minute count does
        /// not overflow int; 5 minutes gives 300000.
        /// </summary>
        public long StartTicks { get { return StartMins * 60000L; } }
        public int IncTicks { get { return IncSecs * 1000; } }

        public int GetNStartMins() { return StartMins; }
        public int GetNIncSecs() { return IncSecs; }

        public int GetAvGameTimeSeconds()
        {
            // Start time plus 40 increments; 5+3 gives 300 + 120 = 420 seconds, which is blitz.
            return StartMins * 60 + 40 * IncSecs;
        }

        /// <summary>
        /// How long a challenge with this clock stays open: a tenth of the game time, at least a
        /// minute.
        /// </summary>
        public int GetLiveTimeSecs()
        {
            // 5+3 gives 420 / 10 = 42, which is raised to 60; 90+30 gives 6600 / 10 = 660.
            return Math.Max(60, GetAvGameTimeSeconds() / 10);
        }

        public RatingType HumanRatingType { get { return GetHumanRatingType(GameType.GAME_TYPE_CLASSICAL_CHESS); } }

        public RatingType GetHumanRatingType(GameType _eType)
        {
            // Variant games get their own pool whatever the clock; classical chess and any other
            // type fall through to the time classes.
            switch (_eType)
            {
                case GameType.GAME_TYPE_CHESS_960: return RatingType.CHESS_960;
                case GameType.GAME_TYPE_GIVEAWAY_CHESS: return RatingType.GIVEAWAY;
                case GameType.GAME_TYPE_TWIN_CHESS: return RatingType.TWIN_CHESS;
                case GameType.GAME_TYPE_OUK_CHATRANG: return RatingType.OUK_CHATRANG;
            }
            int nSecs = GetAvGameTimeSeconds();
            return nSecs < 180 ? RatingType.BULLET : nSecs < 900 ? RatingType.BLITZ : RatingType.SLOW;
        }

        public RatingType GetEngineRatingType(GameType _eType)
        {
            RatingType eHuman = GetHumanRatingType(GameType.GAME_TYPE_CLASSICAL_CHESS);
            // Engine pools follow the classical time class: bullet and slow map to their engine
            // counterparts, and blitz maps to plain ENGINE.
            return eHuman == RatingType.BULLET ? RatingType.ENGINE_BULLET : eHuman == RatingType.SLOW ? RatingType.ENGINE_SLOW : RatingType.ENGINE;
        }

        public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            StartMins = _pDataBuf.ReadInt();
            IncSecs = _pDataBuf.ReadInt();
            Moves = _pDataBuf.ReadInt();
            // Reports success without checking the values read.
            return true;
        }

        public void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            _pDataBuf.WriteInt(StartMins);
            _pDataBuf.WriteInt(IncSecs);
            _pDataBuf.WriteInt(Moves);
        }

        public override bool Equals(object _obj)
        {
            ClockParams other = _obj as ClockParams;
            return other != null && other.StartMins == StartMins && other.IncSecs == IncSecs && other.Moves == Moves;
        }

        public override int GetHashCode()
        {
            // Built from the same three fields that Equals compares, so equal clocks hash alike.
            return (StartMins * 397) ^ (IncSecs * 31) ^ Moves;
        }

        public override string ToString()
        {
            // Moves is left out, so 5+3 with or without a first period prints "5+3".
            return StartMins + "+" + IncSecs;
        }
    }
}
