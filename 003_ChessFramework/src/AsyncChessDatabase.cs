namespace ChessFrameWork
{
    public static class AsyncChessDatabase
    {
        /// <summary>
        /// The database itself when it loads asynchronously, else null (no adapter exists).
        /// </summary>
        public static IAsyncChessDatabase Get(IChessDatabase _db)
        {
            return _db as IAsyncChessDatabase;
        }
    }
}
