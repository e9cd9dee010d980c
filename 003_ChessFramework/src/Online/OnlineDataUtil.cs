/*
 * Turns online database replies read from a DataBuffer into local objects, and turns a local
 * filter into an online search mask. Item and index lists arrive with one-based remote indices,
 * which FromRemoteIndex maps to zero-based local ones and ToRemoteIndex maps back. Opening-book
 * replies go through ReadBookResult, which reads the statistics, builds move entries through
 * CreateBookMoves and CreateBookMoveInfo, then orders them and weights them with UpdateWeight.
 * Every reader consumes the buffer in sequence, so each must be called at the point where the
 * reply places its data.
 */
using ChessFrameWork;
using FrameWork;
using System;
using System.Collections.Generic;
using System.Linq;
using FrameWork.Utilities.Diagnostics;
namespace ChessFrameWork.Online
{
    internal static class OnlineDataUtil
    {
        public static void ReadGame(CBGame game, FrameWork.DataBuffer buffer)
        {
            // The header comes before the encoded moves in the buffer, so it is read first; the
            // game body follows as a nested buffer that GameEncoder decodes into the game.
            bool headerRead = game.Header.ReadFromDataBuffer(buffer);
            FrameWork.DataBuffer gameBuffer = new FrameWork.DataBuffer();
            buffer.ReadBuffer(gameBuffer);
            ChessFrameWork.GameEncoder.Decode(game, gameBuffer);
        }
        /// <summary>
        /// Runs lazily: nothing is read from the buffer until the result is enumerated, so the
        /// caller must enumerate it fully before reading whatever follows the list. Example: remote
        /// key 3 reaches onRead as local index 2.
        /// </summary>
        public static IEnumerable<TItem> ReadItems<TItem>(DataBuffer buffer, Action<TItem, DataBuffer> read, Action<int, TItem> onRead) where TItem : new()
        {
            int count = (int)buffer.ReadUnsigned();
            for (int i = 0; i < count; i++)
            {
                // Each item, with its key and length, is read between BeginSizedRead and
                // EndSizedRead, which bracket that item's sized block.
                buffer.BeginSizedRead();
                int key = (int)buffer.ReadUnsigned();
                uint length = buffer.ReadUnsigned();
                TItem item = new TItem();
                using (InOutTrace inOutTrace = InOutTrace.Create(A.StringTable.Get(20858), new object[0]))
                {
                    read(item, buffer);
                }
                buffer.EndSizedRead();
                if (onRead != null)
                {
                    onRead(OnlineDataUtil.FromRemoteIndex(key), item);
                }
                yield return item;
            }
            yield break;
        }
        /// <summary>
        /// Remote indices are one-based: local 0 is sent as 1, and FromRemoteIndex turns 1 back
        /// into 0.
        /// </summary>
        public static int ToRemoteIndex(int index)
        {
            return index + 1;
        }
        public static int FromRemoteIndex(int index)
        {
            return index - 1;
        }
        public static void ReadHeader(CHeader header, DataBuffer buffer)
        {
            header.ReadFromDataBuffer(buffer);
        }
        internal static int[] ReadIndices(DataBuffer buffer)
        {
            // The list starts with a count and a length value, followed by count one-based
            // indices, each converted to zero-based.
            int count = (int)buffer.ReadUnsigned();
            uint length = buffer.ReadUnsigned();
            List<int> indices = new List<int>();
            for (int i = 0; i < count; i++)
            {
                int remoteIndex = (int)buffer.ReadUnsigned();
                indices.Add(OnlineDataUtil.FromRemoteIndex(remoteIndex));
            }
            return indices.ToArray();
        }
        internal static OnlineSearchMask CreateSearchMask(ChessDBFilter filter)
        {
            // A MaxYear of 0 in the filter becomes 3000, so an unset upper bound still lets every
            // year through.
            OnlineSearchMask onlineSearchMask = new OnlineSearchMask
            {
                WhiteMask = filter.WhiteMask,
                BlackMask = filter.BlackMask,
                EventMask = filter.EventMask,
                SiteMask = filter.SiteMask,
                MinYear = filter.MinYear,
                MaxYear = ((filter.MaxYear == 0) ? 3000 : filter.MaxYear),
                FreeText = filter.FreePattern,
                WhiteMinElo = filter.MinWhElo,
                BlackMinElo = filter.MinBlElo
            };
            bool wins = filter.Wins;
            bool draws = filter.Draws;
            bool loses = filter.Loses;
            bool ignoreColors = filter.IgnoreColors;
            // Colours are folded into the side flags: white is always searched, black only when
            // the filter ignores colours, and the mask's own ignore-colours flag stays off.
            onlineSearchMask.SetWhite(true);
            onlineSearchMask.SetBlack(ignoreColors);
            onlineSearchMask.SetWins(wins);
            onlineSearchMask.SetLosses(loses);
            onlineSearchMask.SetDraws(draws);
            onlineSearchMask.SetIgnoreColors(false);
            // A board search is added only when the filter carries a position, using its board,
            // side to move and move number.
            if (filter.Position != null)
            {
                ChessPosition position = filter.Position;
                onlineSearchMask.SetSearchBoard(position.GetBoard(), position.SideToMove, position.MoveNo);
                onlineSearchMask.SetUseBoard(true);
            }
            return onlineSearchMask;
        }
        internal static void ReadBookResult(DataBuffer buffer, BookResult result)
        {
            OnlineStatistics onlineStatistics = new OnlineStatistics();
            bool statisticsRead = onlineStatistics.ReadFromDataBuffer(buffer, result.Position);
            result.BookMoves.AddRange(OnlineDataUtil.CreateBookMoves(onlineStatistics, result.Position));
            // A null move at the head of the list is stored as PosInfo and removed, so only real
            // moves are sorted and weighted.
            if (result.BookMoves.Any<BookMoveInfo>())
            {
                if (result.BookMoves[0].Move.IsNullMove)
                {
                    result.PosInfo = result.BookMoves[0];
                    result.BookMoves.RemoveAt(0);
                }
            }
            // Sorts by game count, most played first.
            result.BookMoves.Sort((BookMoveInfo _entry1, BookMoveInfo _entry2) => _entry2.Games - _entry1.Games);
            result.BookMoves.ForEach(bookMove => OnlineDataUtil.UpdateWeight(bookMove, result.Position));
            BookMoveInfo.NormalizeWeights(result.BookMoves);
        }
        /// <summary>
        /// Weight is games times the square of twice the success rate, seen from the side to move;
        /// fewer than 50 games gives 0. Example: 100 games at 0.6 with white to move gives 100 ×
        /// 1.2² = 144; with black to move the rate becomes 0.4 and the weight 64.
        /// </summary>
        private static void UpdateWeight(BookMoveInfo bookMove, ChessPosition position)
        {
            double weight = bookMove.Games;
            if (weight < 50.0)
            {
                weight = 0.0;
            }
            else
            {
                double successRate = bookMove.SuccRate;
                if (position.IsBTM)
                {
                    successRate = 1.0 - successRate;
                }
                weight *= Math.Pow(2.0 * successRate, 2.0);
            }
            bookMove.Weight = weight;
        }
        internal static List<BookMoveInfo> CreateBookMoves(OnlineStatistics statistics, ChessPosition position)
        {
            List<BookMoveInfo> bookMoves = new List<BookMoveInfo>();
            int count = statistics.Count();
            for (int i = 0; i < count; i++)
            {
                OnlineStatEntry entry = statistics.GetEntry(i);
                // Only when Plaid is below 5% of the games, capped at 100, is a pawn double step
                // that lands beside an opposing pawn dropped, since that pawn could take it en
                // passant. Example: 1000 games gives a limit of min(50, 100) = 50.
                if (entry.Plaid < Math.Min((int)(entry.GetNGames() * 0.05f), 100))
                {
                    CBMove move = entry.GetMove();
                    move.CalcMoveContext(position);
                    if (move.Piece.Nominal() == Piece.PAWN)
                    {
                        if (Math.Abs(move.FromRow - move.ToRow) == 2)
                        {
                            int toCol = move.ToCol;
                            // The column bounds keep the neighbour lookups on the board: column 0
                            // has no left neighbour and column 7 has no right one.
                            if (toCol > 0 && position[move.ToCol - 1, move.ToRow] == move.Piece.ChangeSide())
                            {
                                continue;
                            }
                            if (toCol < 7 && position[move.ToCol + 1, move.ToRow] == move.Piece.ChangeSide())
                            {
                                continue;
                            }
                        }
                    }
                }
                BookMoveInfo bookMoveInfo = OnlineDataUtil.CreateBookMoveInfo(entry);
                bookMoves.Add(bookMoveInfo);
            }
            return bookMoves;
        }
        private static BookMoveInfo CreateBookMoveInfo(OnlineStatEntry entry)
        {
            BookMoveInfo bookMoveInfo = new BookMoveInfo
            {
                Move = entry.GetMove(),
                Games = entry.GetNGames(),
                Wins = entry.GetWins(),
                Loses = entry.GetLosses(),
                Draws = entry.GetDraws(),
                LastPlaid = entry.LastYear
            };
            // Elo count and sum are taken from the moving piece's side, so a white move gets the
            // white players' ratings.
            if (bookMoveInfo.Move.Piece.Side() == Side.WHITE)
            {
                bookMoveInfo.EloCount = entry.WhiteEloCount;
                bookMoveInfo.EloSum = entry.WhiteEloSum;
            }
            else
            {
                bookMoveInfo.EloCount = entry.BlackEloCount;
                bookMoveInfo.EloSum = entry.BlackEloSum;
            }
            return bookMoveInfo;
        }
    }
}
