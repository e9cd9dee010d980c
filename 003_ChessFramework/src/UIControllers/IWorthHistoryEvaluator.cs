/*
 * Answers, for one game at a time, whether it is to be saved.
 */
namespace ChessFrameWork.UIControllers
{
    public interface IWorthHistoryEvaluator
    {
        bool IsToSave(CBGame _gm);
    }
}
