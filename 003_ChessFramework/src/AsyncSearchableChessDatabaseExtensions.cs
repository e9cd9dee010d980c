using System.Threading.Tasks;
using ChessFrameWork;
using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    ///     Async extension methods for <see cref="IAsyncSearchableChessDatabase" />
    /// </summary>
    public static class AsyncSearchableChessDatabaseExtensions
    {
        /// <summary>
        ///     Async searh in database
        /// </summary>
        /// <param name="_db">Database where to search</param>
        /// <param name="_fltr">Search filter</param>
        /// <param name="_setInx">Account only games with indexes in this <see cref="IIndexSubset" /></param>
        public static Task<IIndexSubset> SearchAsync(this IAsyncSearchableChessDatabase _db, ChessDBFilter _fltr, IIndexSubset _setInx)
        {
            // FromAsync wraps the Begin/End pair, so the task completes when the database calls
            // back and EndSearch supplies its result or rethrows its exception.
            var factory = new TaskFactory<IIndexSubset>();
            // The trailing null is the APM state object, which this wrapper does not use.
            return factory.FromAsync(_db.BeginSearch, _db.EndSearch, _fltr, _setInx, null);
        }
    }
}
