/*
 * Loads one header for each given index through the database, in input order, and returns them all
 * at once as an array.
 */
using System.Collections.Generic;
using System.Linq;

namespace ChessFrameWork
{
    public static class ChessDatabaseUtils
    {
        public static CHeader[] LoadHeaders( IChessDatabase _db, IEnumerable< int > _enuInx )
        {
            return _enuInx.Select( _inx => _db.LoadHeader( _inx ) ).ToArray();
        }
    }
}
