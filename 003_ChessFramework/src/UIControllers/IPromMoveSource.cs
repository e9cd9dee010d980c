/*
 * Move source that raises OnPromRequested with from, to and side, and takes the chosen piece
 * through FirePromMove.
 */
namespace ChessFrameWork.UIControllers
{
    public delegate void OnPromRequested(object _sender, int _from, int _to, Side _sd);

    public interface IPromMoveSource : IMoveSource
    {
        event OnPromRequested OnPromRequested;
        void FirePromMove(int _from, int _to, Piece _pc);
    }
}
