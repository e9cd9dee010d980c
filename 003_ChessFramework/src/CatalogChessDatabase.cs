using System;
using System.Collections.Generic;
using System.Linq;

namespace ChessFrameWork
{
    public static class CatalogChessDatabase
    {
        /// <summary>
        /// The words of the players' names, the event and the site, each once (ignoring case).
        /// </summary>
        public static IEnumerable<string> CollectKeywords(CHeader _hdr)
        {
            return new[] { _hdr.White, _hdr.Black, _hdr.Event, _hdr.Site }.SelectMany(ChessDBFilter.Words).Distinct(StringComparer.OrdinalIgnoreCase);
        }
    }
}
