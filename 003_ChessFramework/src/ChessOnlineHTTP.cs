using System;
using ChessFrameWork;

namespace ChessFramework
{
    /// <summary>
    /// The online game database. The code names no address or request format for the service, so
    /// every way in throws.
    /// </summary>
    static class ChessOnlineHTTPDatabase
    {
        internal const string NO_ADDRESS = "The online chess service has no address in the code.";

        public static IChessDatabase Create() { throw new NotSupportedException(NO_ADDRESS); }
        public static IAsyncResult BeginCreate(AsyncCallback _cb, object _oCtx) { throw new NotSupportedException(NO_ADDRESS); }
        public static IChessDatabase EndCreate(IAsyncResult _ar) { throw new NotSupportedException(NO_ADDRESS); }
    }

    /// <summary>
    /// The online opening book; as ChessOnlineHTTPDatabase, every way in throws.
    /// </summary>
    static class ChessOnlineHTTPBook
    {
        public static IAsyncResult BeginCreate(AsyncCallback _cb, object _oCtx) { throw new NotSupportedException(ChessOnlineHTTPDatabase.NO_ADDRESS); }
        public static IChessBook EndCreate(IAsyncResult _ar) { throw new NotSupportedException(ChessOnlineHTTPDatabase.NO_ADDRESS); }
    }
}
