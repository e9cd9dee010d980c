namespace ChessFrameWork.UIControllers
{
    public interface IEngineView : IGameView, IChessCulturable, IMoveSource
    {
        /// <summary>
        /// Unlike the set-only GameDescriptor, the engine can also be read back.
        /// </summary>
        IChessEngine Engine {get;set;}

        //-- paused: means, engine should not work in a permanent timer cycle thread, but just on demand. This is mainly for android.
        bool Paused {set;}

        //-- if engine view shows moves, you can enable movelist to be editable
        bool CanEditNotation { set; }
    }
}
