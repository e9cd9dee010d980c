/*
 * Wraps a received notice whose payload is a single integer, read from the rewound buffer as the
 * new Elo.
 */
using FrameWork;

namespace ChessFrameWork
{
    public class NewEloNotify: SocketMessageable
    {
        readonly int m_newElo;
        public NewEloNotify( CSocketsMessage _msg ): base( _msg )
        {
            m_newElo = _msg.GetRewindDataBuf().ReadInt();
        }

        public int NewElo
        {
            get { return m_newElo; }
        }
    }
}
