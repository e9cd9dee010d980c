/*
 * Adds Begin/End asynchronous search to a synchronous searchable chess database by forwarding
 * every call to the wrapped instance. BeginSearch passes AsyncImpl a closure over the filter and
 * index subset, and calling EndSearch with the returned IAsyncResult yields the resulting subset.
 * The static Get overloads return an object that already supports async search as it is, and wrap
 * anything else.
 */
using System;
using FrameWork;

namespace ChessFrameWork
{
    public class AsyncSearchableChessDatabase : IAsyncSearchableChessDatabase
    {

        readonly ISearchableChessDatabase m_dbSearch;
        public AsyncSearchableChessDatabase( ISearchableChessDatabase _dbSearch ) { m_dbSearch = _dbSearch; }


        //
        // IAsyncSearchableChessDatabase Members
        //
        #region IAsyncSearchableChessDatabase Members

        public IAsyncResult BeginSearch( ChessDBFilter _fltr, IIndexSubset _setInx, AsyncCallback _cb, Object _ctx )
        {
            // The closure captures the arguments, so the wrapped Search runs later with exactly
            // these values.
            return AsyncImpl.BeginAsyncInvoke( () => m_dbSearch.Search(_fltr, _setInx), _cb, _ctx );
        }

        public IIndexSubset EndSearch( IAsyncResult _ar )
        {
            return AsyncImpl.EndAsyncInvoke<IIndexSubset>( _ar );
        }

        #endregion //IAsyncSearchableChessDatabase Members


        //
        // ISearchableChessDatabase members:
        //
        #region ISearchableChessDatabase Members

        public IIndexSubset Search( ChessDBFilter _fltr, IIndexSubset _setInx )
        {
            return m_dbSearch.Search( _fltr, _setInx );
        }

        #endregion //ISearchableChessDatabase Members


        static IAsyncSearchableChessDatabase Wrap( ISearchableChessDatabase _dbSearch )
        {
            return new AsyncSearchableChessDatabase( _dbSearch );
        }

        public static IAsyncSearchableChessDatabase Get( IChessDatabase _db )
        {
            return Get( SearchableChessDatabase.Get( _db ) );
        }

        public static IAsyncSearchableChessDatabase Get( ISearchableChessDatabase _dbSearch )
        {
            // Returning it unchanged avoids stacking one wrapper on another.
            if ( _dbSearch is IAsyncSearchableChessDatabase )
                return (IAsyncSearchableChessDatabase)_dbSearch;
            return Wrap( _dbSearch );
        }
    }
}
