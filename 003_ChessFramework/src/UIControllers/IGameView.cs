namespace ChessFrameWork.UIControllers
{
    /// <summary>
    /// Passes the view as a typed argument next to the untyped sender.
    /// </summary>
    public delegate void OnViewHandler(object _sender, IGameView _viw);

    /// <summary>
    /// interface def. for the viw (MVC pattern) showing game positions. Behind the interface, there may be specific, more complex UI-controls aka views.
    /// </summary>
    public interface IGameView
    {
        /// <summary>
        /// real position data, points to the memory model delivered by ChessFrmwrk
        /// </summary>
        GameDescriptor GameDescriptor { set; }
    }
}
