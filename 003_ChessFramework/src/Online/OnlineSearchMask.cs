/*
 * Gathers the criteria of an online game search: name, event and site masks, year and Elo bounds,
 * result and colour switches, and a board with side to move and move number.
 */
using FrameWork;

namespace ChessFrameWork.Online
{
    /// <summary>
    /// Search request for the online database (which has no address in the code).
    /// </summary>
    internal class OnlineSearchMask
    {
        public string WhiteMask, BlackMask, EventMask, SiteMask, FreeText;
        public int MinYear, MaxYear, WhiteMinElo, BlackMinElo;
        bool m_bWhite, m_bBlack, m_bWins, m_bLosses, m_bDraws, m_bIgnoreColors, m_bUseBoard;
        Board m_aBoard;
        Side m_eSide;
        int m_nMoveNo;

        /// <summary>
        /// Each setter stores one switch as given.
        /// </summary>
        public void SetWhite(bool _b) { m_bWhite = _b; }
        public void SetBlack(bool _b) { m_bBlack = _b; }
        public void SetWins(bool _b) { m_bWins = _b; }
        public void SetLosses(bool _b) { m_bLosses = _b; }
        public void SetDraws(bool _b) { m_bDraws = _b; }
        public void SetIgnoreColors(bool _b) { m_bIgnoreColors = _b; }
        public void SetUseBoard(bool _b) { m_bUseBoard = _b; }
        /// <summary>
        /// Board, side and move number are set in one call, so the three search-board values are
        /// always assigned together.
        /// </summary>
        public void SetSearchBoard(Board _aBoard, Side _eSide, int _nMoveNo) { m_aBoard = _aBoard; m_eSide = _eSide; m_nMoveNo = _nMoveNo; }
    }
}
