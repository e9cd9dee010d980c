namespace ChessFrameWork.UIControllers
{
    /// <summary>
    /// This signature is shared by IMoveSource and everything that derives from it.
    /// </summary>
    public delegate void OnMoveInput(object _sender, GameDescriptor _gd, CBMove _mv);

    /// <summary>
    /// chess application
    /// </summary>
    public interface IChessApp
    {
        /// <summary>
        /// request to store game in game history
        /// </summary>
        /// <param name="_gm"></param>
        void AddToHistory(CBGame _gm);
        /// <summary>
        /// factory thats creates application unique database for games done before
        /// </summary>
        IChessDatabaseFactory HistoryFactory { get; }
        /// <summary>
        /// create a new unique game by implemented rules
        /// </summary>
        /// <returns></returns>
        CBGame CreateNewGame();

        /// <summary>
        /// global current selected game
        /// </summary>
        CBGame CurrentGame { get; set; }

        /// <summary>
        /// store current game state if AutoSave is true
        /// </summary>
        void SaveGameState();
        bool AutoSave { get; }

        /// <summary>
        /// global game descripotr, normally for main board
        /// </summary>
        GameDescriptor CurrentGameDescriptor { get; set; }

        /// <summary>
        /// get the base directory for storing data
        /// </summary>
        string BaseDirectory { get; }
        IChessEngineManager EngineManager { get; }
        string GetInternalPath(string subfolder, string _strLocalFile);
    }

    /// <summary>
    /// view requires chess culture of application
    /// </summary>
    public interface IChessCulturable
    {
        /// <summary>
        /// Set-only, so views receive the culture but cannot hand it back.
        /// </summary>
        ChessCulture ChessCulture { set; }
    }

    public interface IClockListener
    {
        /// <summary>
        /// The parameters match EventHandler, so this method can subscribe directly to
        /// IClockView.OnTimeOverstepped.
        /// </summary>
        void TimeOverstepped(object sender, System.EventArgs _args);
    }
}
