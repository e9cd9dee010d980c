namespace ChessFrameWork.UIControllers
{
    /// <summary>
    /// Base of IBoardView; none of its members is called.
    /// </summary>
    public interface IMoveInputStates
    {
    }
}
