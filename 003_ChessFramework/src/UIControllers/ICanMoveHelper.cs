/*
 * Write-only indexer that sets one boolean flag for each side.
 */
namespace ChessFrameWork.UIControllers
{
    public interface ICanMoveHelper
    {
        bool this[Side _sd] { set; }
    }
}
