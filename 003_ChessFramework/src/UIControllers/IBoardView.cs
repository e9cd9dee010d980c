/*
 * Merges the board view roles into one interface and adds the pieces design string.
 */
namespace ChessFrameWork.UIControllers
{
    public interface IBoardView : IGameView, IPromMoveSource, IMoveSource, IMoveInputStates, IFlippableView
    {
        string PiecesDesignString { get; }
    }
}
