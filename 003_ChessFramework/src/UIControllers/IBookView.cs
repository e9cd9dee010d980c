/*
 * Book view contract: it holds an opening book and a BookDisplayType, whose separate bit values
 * combine, so GameCount|Elo is 0x0003 and None shows nothing.
 */
using System;

namespace ChessFrameWork.UIControllers
{
    [Flags()]
    public enum BookDisplayType
    {
        None = 0,
        GameCount = 0x0001,
        Elo = 0x0002,
        Year = 0x0004,
        Bars = 0x0008,
        Perf = 0x0010,
        Weight = 0x0020,
    }

    public interface IBookView : IGameView, IChessCulturable, IMoveSource
    {
        IChessBook Book { get; set; }
        BookDisplayType BookDisplayType { get; set; }
    }
}
