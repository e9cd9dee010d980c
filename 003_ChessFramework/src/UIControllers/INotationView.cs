/*
 * Notation view that can request annotation edits and be switched editable or read-only.
 */
namespace ChessFrameWork.UIControllers
{
    public interface INotationView : IGameView, IChessCulturable, IAnnoEditorRequester
    {
        bool Editable { set; }
    }
}
