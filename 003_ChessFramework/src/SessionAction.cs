/*
 * Packs a game action for the other side of a session into a DataBuffer and reads it back.
 * WriteToDataBuffer writes the action id, the game id, the four control-move bytes and then the
 * action's own data, and ReadFromDataBuffer takes them back in that same order.
 */
using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    /// A game action sent to the other side of a session: action id, game id, the control move
    /// (the sender's previous move, as four bytes) and the action.
    /// </summary>
    public class SessionAction : SocketMessageable
    {
        /// <summary>
        /// Written first on the wire, but neither constructor sets it, so it stays 0 unless the
        /// caller assigns it.
        /// </summary>
        public int m_nId;
        private int m_idGame;
        private GameAction m_pGameAction = new GameAction();
        private MoveRecord m_pControlMove = new MoveRecord();

        public SessionAction(int _idGame, GameAction _pAction, MoveRecord _pControlMove)
        {
            m_idGame = _idGame;
            m_pGameAction = _pAction;
            m_pControlMove = _pControlMove;
        }

        public SessionAction(CSocketsMessage _rMsg)
            : base(_rMsg)
        {
        }

        public int IdGame { get { return m_idGame; } }

        public GameAction GameAction { get { return m_pGameAction; } }

        public MoveRecord GetControlMove()
        {
            return m_pControlMove;
        }

        protected override int GetUserMsgType()
        {
            return (int)UserDataMsgType.SESSIONACTION;
        }

        public override bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            m_nId = _pDataBuf.ReadInt();
            m_idGame = _pDataBuf.ReadInt();
            // The control move is rebuilt from four single bytes in the order frSq, toSq, nType,
            // nProm, matching the writes below.
            m_pControlMove = new MoveRecord { frSq = _pDataBuf.ReadByte(), toSq = _pDataBuf.ReadByte(), nType = _pDataBuf.ReadByte(), nProm = _pDataBuf.ReadByte() };
            m_pGameAction = new GameAction();
            // A new GameAction reads the rest of the buffer, and its result becomes the result of
            // the whole read; the ids and the control move above are already replaced even when it
            // returns false.
            return m_pGameAction.ReadFromDataBuffer(_pDataBuf);
        }

        public override void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            // The order here must match ReadFromDataBuffer field for field: id, game id, the four
            // move bytes, then the action. Changing only one side shifts every later field on the
            // other.
            _pDataBuf.WriteInt(m_nId);
            _pDataBuf.WriteInt(m_idGame);
            _pDataBuf.WriteByte(m_pControlMove.frSq);
            _pDataBuf.WriteByte(m_pControlMove.toSq);
            _pDataBuf.WriteByte(m_pControlMove.nType);
            _pDataBuf.WriteByte(m_pControlMove.nProm);
            m_pGameAction.WriteToDataBuffer(_pDataBuf);
        }
    }
}
