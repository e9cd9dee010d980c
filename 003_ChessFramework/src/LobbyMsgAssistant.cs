/*
 * Routes a received lobby socket message by its type to one of four handlers and reports whether
 * the type was one it knows, so the caller can pass other types elsewhere.
 */
using FrameWork;


namespace ChessFrameWork
{
    using SSubFrmwrk;
   	public class LobbyMsgAssistant
	{
        public virtual bool HandleMessage( CSocketsMessage rMsg )
        {
            bool bHandled = true;
            // Returns false only for types outside the four listed cases; because the method is
            // virtual, a derived class can replace the whole dispatch.
            switch ( (SocketsMessageType)rMsg.GetSType() )
            {
                case SocketsMessageType.CSMTOK_NEWPOINTS:       OnEloPoints(rMsg);     break;
                case SocketsMessageType.CSMTOK_SRVSTATUS:       OnMessageH( rMsg );    break;
                case SocketsMessageType.CSMTOK_CHATSTREAM:      OnChat( rMsg );        break;
                case SocketsMessageType.CSTMTOK_GIVEEVALRESULT: OnEvaluationResults( rMsg ); break;
                default: 
                    bHandled = false;
                    break;
            }
            return bHandled;
        }

        void OnMessageH( CSocketsMessage rMsg )
        {}
        void OnChat( CSocketsMessage rMsg )
        {}

        void OnEloPoints( CSocketsMessage rMsg )
        {}

        void OnEvaluationResults(CSocketsMessage rMsg)
        {
        }
	}
}
