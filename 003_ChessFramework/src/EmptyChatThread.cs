/*
 * Stands in where no conversation exists: it holds nothing, ignores replies, returns null for any
 * index, reports no line as local and never raises its events.
 */
using FrameWork;

namespace ChessFrameWork
{
    public class EmptyChatThread: IChatThread
    {

        public EmptyChatThread()
        { }
     
        public void Reply( string _strMsg )
        { }

        public int Count { get { return 0; } }
        public CBChatStreamData this[ int _inx ] { get { return null; } }

        public event System.EventHandler OnChange;
        public bool IsLocalReply(int _pos)
        {
            return false;
        }
        public event System.EventHandler <TMessageArgs<CBChatStreamData>> OnIncoming;
    }
}
