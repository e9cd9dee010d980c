using System;

namespace ChessFrameWork
{
    public static class DBManager
    {
        /// <summary>
        /// No file database (the history files are PGN) is in the code, so this always throws.
        /// </summary>
        public static IChessDatabase Open(string _strPath, bool _bReadOnly, bool _bCreate)
        {
            throw new NotSupportedException("No database format for '" + _strPath + "' is in the code: there is no PGN database.");
        }
    }
}
