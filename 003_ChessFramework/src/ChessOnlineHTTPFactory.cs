/*
 * Hands out chess databases and opening books backed by the online HTTP classes, through both
 * synchronous and Begin/End asynchronous factory interfaces. Every method forwards to
 * ChessOnlineHTTPDatabase or ChessOnlineHTTPBook, and the IAsyncResult from a Begin call must be
 * passed to its matching End call to get the object.
 */
using ChessFrameWork;
using System;

namespace ChessFramework
{
    class ChessOnlineHTTPFactory : IAsyncChessDatabaseFactory, IChessDatabaseFactory, IAsyncChessBookFactory, IChessBookFactory
    {
        public ChessOnlineHTTPFactory()
        {

        }
        /// <summary>
        /// The name, read-only and create arguments are ignored, so every call yields the same kind
        /// of online database.
        /// </summary>
        public IChessDatabase Factory(string _strName, bool _bReadOnly, bool _bCreate)
        {
            return ChessFramework.ChessOnlineHTTPDatabase.Create();
        }
        /// <summary>
        /// Only the callback and context reach BeginCreate; the other arguments are ignored.
        /// </summary>
        public System.IAsyncResult BeginFactory(string _strName, bool _bReadOnly, bool _bCreate, AsyncCallback _cb, object _oCtx = null)
        {
            return ChessFramework.ChessOnlineHTTPDatabase.BeginCreate(_cb, _oCtx);
        }
        public IChessDatabase EndFactory(System.IAsyncResult _ar)
        {
            return ChessFramework.ChessOnlineHTTPDatabase.EndCreate(_ar);
        }

        //--------------------------------------

        static public System.IAsyncResult BeginCreateBook(System.AsyncCallback _cb, object _oCtx = null)
        {
            return ChessFramework.ChessOnlineHTTPBook.BeginCreate(_cb, _oCtx);
        }
        static public IChessBook EndCreateBook(System.IAsyncResult _ar)
        {
            return ChessFramework.ChessOnlineHTTPBook.EndCreate(_ar);
        }
        /// <summary>
        /// _strName is ignored, and the instance pair routes through the static pair, so both paths
        /// build books the same way.
        /// </summary>
        public System.IAsyncResult BeginFactoryBook(string _strName, AsyncCallback _cb,object _oCtx)
        {
            return BeginCreateBook(_cb, _oCtx);
        }
        public IChessBook EndFactoryBook(System.IAsyncResult _ar)
        {
            return EndCreateBook(_ar);
        }
    }
}
