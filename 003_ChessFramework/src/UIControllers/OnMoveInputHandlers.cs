/*
 * Applies a move entered on the board to a game descriptor, either by the smart rules below or by
 * overwriting the main line.
 */
using System;

namespace ChessFrameWork.UIControllers
{
    public static class OnMoveInputHandlers
    {
        public static void Smart(Object _sender, GameDescriptor _gd, CBMove _mv)
        {
            // At the end of a line the move simply extends it.
            if (_gd.IsLineEnd) {
                _gd.MakeMove(_mv);
                return;
            }
            if (_gd.GotoMove(_mv))      {   //Move is already in the list
                return;
            }
            // We are somewhere in the middle
            _gd.MakeMove(_mv, MoveEnterType.MET_NEWLINE, 0);
        }

        public static void OverwriteMain(Object _sender, GameDescriptor _gd, CBMove _mv)
        {
            _gd.MakeMove(_mv, MoveEnterType.MET_OVERWRITE_MAIN, 0);
        }
    };
}
