namespace ChessFrameWork
{
	/// <summary>
	/// A node of a parsed PGN move text: move, move number, glyph, comment or sub-line.
	/// </summary>
	public interface IPGNNota
	{
	}
}
