namespace ChessFrameWork
{
    /// <summary>
    /// User types of chess messages between the players of a game.
    /// </summary>
    public enum CHESSSOCKETSMESSAGES
    {
        CSMTOK_BTWGAMESTATUSCHANGE = UserDataMsgType.GAMESTATUS
    }
}
