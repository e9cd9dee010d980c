/*
 * Lets a view ask for an annotation editor, passing the annotation and move index.
 */
namespace ChessFrameWork.UIControllers
{
    public delegate void OnAnnoEditorRequested(object _sender, CBAnnotation _anno, int _inxMove);
    public interface IAnnoEditorRequester
    {
        event OnAnnoEditorRequested OnAnnoEditorRequested;
    }
}
