namespace ChessFrameWork
{
    /// <summary>
    /// A line written into the local chat log.
    /// </summary>
    public class ClientChatData
    {
        private readonly string m_strMsg;

        public ClientChatData(string _strMsg)
        {
            m_strMsg = _strMsg;
        }

        public string GetMsg()
        {
            return m_strMsg;
        }
    }
}
