/*
 * Carries a game's clock state as a SETCLOCK user message. WriteToDataBuffer writes the game id,
 * the side-to-move flag and both clock times in that order, and ReadFromDataBuffer reads them back
 * in the same order.
 */
using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    /// Clock times of a game, in hundredths of a second, after the side that just moved.
    /// </summary>
    public class SetClockData : SocketMessageable
    {
        public int IdGame { get; set; }
        public bool IsBTM { get; set; }
        public int WhiteTicks { get; set; }
        public int BlackTicks { get; set; }

        public SetClockData()
        {
        }

        public SetClockData(CSocketsMessage _rMsg)
            : base(_rMsg)
        {
        }

        protected override int GetUserMsgType()
        {
            return (int)UserDataMsgType.SETCLOCK;
        }

        public override bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            IdGame = _pDataBuf.ReadInt();
            IsBTM = _pDataBuf.ReadBool();
            WhiteTicks = _pDataBuf.ReadInt();
            BlackTicks = _pDataBuf.ReadInt();
            // Always reports success, and none of the values read is checked.
            return true;
        }

        public override void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            _pDataBuf.WriteInt(IdGame);
            _pDataBuf.WriteBool(IsBTM);
            _pDataBuf.WriteInt(WhiteTicks);
            _pDataBuf.WriteInt(BlackTicks);
        }
    }
}
