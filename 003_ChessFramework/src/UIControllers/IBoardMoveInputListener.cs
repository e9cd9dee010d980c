/*
 * Callbacks for a move entered on a board: start from a square, target updates, then completion or
 * cancellation.
 */
namespace ChessFrameWork.UIControllers
{
    public interface IBoardMoveInputListener
    {
        void OnBeginMoveInput(object _sender, GameDescriptor _gd, int _from);
        void OnToChangedMoveInput(object _sender, GameDescriptor _gd, int _newto);
        void OnEndMoveInput(object _sender, GameDescriptor _gd, bool _canceled);
    }
}
