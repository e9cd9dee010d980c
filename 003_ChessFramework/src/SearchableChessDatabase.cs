using System;
using System.Linq;
using FrameWork;

namespace ChessFrameWork
{
    public static class SearchableChessDatabase
    {
        /// <summary>
        /// The database itself when it can search, else null.
        /// </summary>
        public static ISearchableChessDatabase Get(IChessDatabase _db)
        {
            return _db as ISearchableChessDatabase;
        }

        /// <summary>
        /// Matches a header the way a database search does: each word of a mask must start a word
        /// of the field (ignoring case), each free-pattern word an ECO code or a word of
        /// CatalogChessDatabase.CollectKeywords. Without a Site the site mask is matched in Event,
        /// where the game list keeps "site,nat,event". Position is not checked: a header holds no
        /// moves.
        /// </summary>
        public static bool Matches(CHeader _hdr, ChessDBFilter _fltr)
        {
            int nYear = _hdr.Date?.Year ?? 0;
            if ((_fltr.MinYear != 0 && nYear < _fltr.MinYear) || (_fltr.MaxYear != 0 && nYear > _fltr.MaxYear)
                || _hdr.WhElo < _fltr.MinWhElo || _hdr.BlElo < _fltr.MinBlElo
                || !Like(_hdr.Event, _fltr.EventMask) || !Like(string.IsNullOrEmpty(_hdr.Site) ? _hdr.Event : _hdr.Site, _fltr.SiteMask))
                return false;
            if (!Players(_hdr, _fltr.WhiteMask, _fltr.BlackMask, _fltr.Wins, _fltr.Loses, _fltr.Draws)
                && !(_fltr.IgnoreColors && Players(_hdr, _fltr.BlackMask, _fltr.WhiteMask, _fltr.Loses, _fltr.Wins, _fltr.Draws)))
                return false;
            var arrKeys = CatalogChessDatabase.CollectKeywords(_hdr).ToArray();
            return _fltr.FreePatternTokens.All(t =>
            {
                ushort nEco = CHeader.StringToECO(t.ToUpperInvariant());
                return nEco != 0 ? nEco == _hdr.ECOCode : arrKeys.Any(k => k.StartsWith(t, StringComparison.OrdinalIgnoreCase));
            });
        }

        static bool Players(CHeader _hdr, string _strWhite, string _strBlack, bool _bWhiteWins, bool _bBlackWins, bool _bDraws)
        {
            bool bAny = _bWhiteWins == _bBlackWins && _bBlackWins == _bDraws;
            GameResult eRes = _hdr.Result;
            return Like(_hdr.White, _strWhite) && Like(_hdr.Black, _strBlack)
                && (bAny || (_bWhiteWins && eRes == GameResult.WHITE_WINS) || (_bBlackWins && eRes == GameResult.BLACK_WINS) || (_bDraws && eRes == GameResult.DRAW));
        }

        static bool Like(string _strVal, string _strMask)
        {
            var arrWords = ChessDBFilter.Words(_strVal);
            return ChessDBFilter.Words(_strMask).All(m => arrWords.Any(w => w.StartsWith(m, StringComparison.OrdinalIgnoreCase)));
        }
    }
}
