namespace VellaZa.MonoDroid
{
	/// <summary>
	/// How a board screen shows the game's other views: in a pager beside the board.
	/// </summary>
	public enum BoardWndType
	{
		pager
	}
}
