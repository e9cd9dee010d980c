namespace ChessFrameWork
{
	/// <summary>
	/// One period of a time control: TimeSecs for the next moves moves (0 moves: the rest of the
	/// game), plus IncSecs a move.
	/// </summary>
	public class TControl
	{
		public int TimeSecs, IncSecs, moves;
		public TCType timeType;

		public bool IsDefined { get { return TimeSecs > 0; } }
	}
}
