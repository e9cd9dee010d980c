/*
 * Supplies arrow and square lists for board coloring; listeners follow updates through
 * INotifyPropertyChanged.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace ChessFrameWork.UIControllers
{
    public interface IBoardColoringSource : INotifyPropertyChanged
    {
        List<Arrow> Arrows { get; }
        List<Square> Squares { get; }
    }
}
