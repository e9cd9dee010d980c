namespace ChessFrameWork
{
    /// <summary>
    /// Answers an opponent's draw offer on the given play session.
    /// </summary>
    public class DrawOffer : IOffer
    {
        readonly LWPlaySession m_session;
        internal DrawOffer( LWPlaySession _session )
        {
            m_session = _session;
        }
        public void Accept()
        {
            // The acceptance goes to the opponent, then the session is marked as drawn and the
            // drawn result is sent too.
            m_session.SendStatus( CBGS.ACCEPTDRAW );
            m_session.SetDraw();
            m_session.FinalizeGame();
        }
        public void Reject()
        {
            m_session.SendStatus( CBGS.REJECTDRAW );
        }
    }
}
