/*
 * Holds a position evaluation as one int, set through FillFromInt.
 */
namespace ChessFrameWork
{
	public class Evaluation
	{
		private int m_nEval;

		public void FillFromInt(int _nEval)
		{
			m_nEval = _nEval;
		}
	}
}
