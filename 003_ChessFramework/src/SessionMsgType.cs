namespace ChessFrameWork
{
    /// <summary>
    /// User types of the messages that carry a game with its descriptor (CBGameData). They share
    /// the numbers of UserDataMsgType: UT_START_GAME is GAME.
    /// </summary>
    public enum SessionMsgType
    {
        UT_START_GAME = UserDataMsgType.GAME,
        UT_REPLY_PLAYER = 60,
        UT_CREATEREPLY = 61,
        UT_REPLY_ZERO = 62
    }
}
