/*
 * A view exposing which side it shows, both readable and settable.
 */
namespace ChessFrameWork.UIControllers
{
    public interface IFlippableView
    {
        Side SideToShow { get; set; }
    }
}
