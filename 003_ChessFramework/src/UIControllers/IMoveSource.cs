/*
 * Implementers raise OnMoveInput with the game descriptor and the entered move.
 */
namespace ChessFrameWork.UIControllers
{
    public interface IMoveSource
    {
        event OnMoveInput OnMoveInput;
    }
}
