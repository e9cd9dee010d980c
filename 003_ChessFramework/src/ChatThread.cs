/*
 * Keeps a bounded conversation history, fed by the lobby manager's chat events, and lets the local
 * player answer into it. Each thread subscribes to the manager's OnChat when built and stays
 * subscribed until Close, so every open thread sees every chat and filters for itself. Incoming
 * and outgoing lines are merged per speaker. Listeners learn of any change through OnChange and of
 * received lines through OnIncoming.
 */
using System.Collections.Generic;
using System.Linq;
using FrameWork;

namespace ChessFrameWork
{
    using SSubFrmwrk;
    public class ChatThread: IChatThread
    {
        readonly int m_idOpponent;
        readonly int m_idChannel;
        readonly int m_szMax;
        readonly ChessLobbyManager m_mgr;
        readonly List<CBChatStreamData> m_chats = new List<CBChatStreamData>();
        /// <summary>
        /// Zero as opponent means no sender filter, and the history keeps at most 100 entries.
        /// </summary>
        public ChatThread( ChessLobbyManager _mgr, int _idChannel ): this( _mgr, 0, _idChannel, 100 )
        { }
        public ChatThread( ChessLobbyManager _mgr, int _idOpponent, int _idChannel ): this( _mgr, _idOpponent, _idChannel, 100 )
        { }
        public ChatThread( ChessLobbyManager _mgr, int _idOpponent, int _idChannel, int _szMax )
        {
            m_mgr = _mgr;
            m_idChannel = _idChannel;
            m_idOpponent = _idOpponent;
            m_szMax = _szMax;
            m_mgr.OnChat += HandleChat;
        }
        void HandleChat( ChessLobbyManager sender, TMessageArgs<CBChatStreamData> e )
        {
            var chat = e.Message;
            // A zero channel or zero opponent disables that filter; with both zero every chat is
            // accepted.
            if ( m_idChannel != 0 ) { if ( chat.IdChannel            != m_idChannel ) { return; } }
            if ( m_idOpponent  != 0 ) { if ( chat.IdSender                 != m_idOpponent  ) { return; } }
            // Consecutive messages from the same sender are merged into the last entry. Each thread
            // stores its own copy of a message, so merging lines into it changes no other thread's.
            if ( m_chats.Any() && m_chats.Last().IdSender == chat.IdSender ) { m_chats.Last().MSG += "\n" + chat.MSG; }
            else { m_chats.Add( new CBChatStreamData( chat.GetSocketsMessage() ) ); }
            // The cap counts entries, not lines: with m_szMax 100 and 101 entries, RemoveRange(0,
            // 1) drops only the oldest entry.
            if ( m_chats.Count > m_szMax ) { m_chats.RemoveRange( 0, m_chats.Count - m_szMax ); }
            // The event is marked handled before any listener is told.
            e.Handled = true;
            OnIncoming?.Invoke( this, e );
            OnChange?.Invoke( this, System.EventArgs.Empty );
        }

        public void Reply( string _strMsg )
        {
            // With no opponent the message goes to receiver 1 and is flagged for observers; a
            // nonzero channel marks it for the session.
            var dest = m_idOpponent == 0 ? 1 : m_idOpponent;
            var msg = new CBChatStreamData( _strMsg, m_mgr.IdMe, 
            0 ) {
                            ToSession    = m_idChannel != 0,
                            ToObservers  = m_idOpponent == 0,
                            IdChannel    = m_idChannel,
                            IdReceiver   = dest,
                            SenderName   = m_mgr.UID,
                            IsAutomatic  = false,
                            NTotalReceivers= 1
                       };
            
            m_mgr.Send( msg, dest );
            // The reply is echoed into the history with the same merge rule; Reply itself does not
            // trim, so the cap is applied on the next incoming chat.
            if ( m_chats.Any() && m_chats.Last().IdSender == m_mgr.IdMe ) { m_chats.Last().MSG += "\n" + _strMsg; }
            else { m_chats.Add( msg ); }
            OnChange?.Invoke( this, System.EventArgs.Empty );
        }

        public void Close()
        {
            // Until this runs, the manager's event keeps a reference to this thread and keeps
            // delivering chats to it.
            m_mgr.OnChat -= HandleChat;
        }

        public int Count { get { return m_chats.Count; } }
        public CBChatStreamData this[ int _inx ] { get { return m_chats[_inx]; } }
        public event System.EventHandler OnChange;
        public event System.EventHandler <TMessageArgs<CBChatStreamData>> OnIncoming;

        public bool IsLocalReply(int _pos)
        {
            return (m_chats[_pos].IdSender == m_mgr.IdMe);
        }
    }
}
