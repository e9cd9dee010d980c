/*
 * Holds 600 Evaluation slots. Set fills one slot from an int, and Reset restores default entries
 * from a given index on.
 */
using FrameWork;

namespace ChessFrameWork {
public class EvaluationArray
{
	public EvaluationArray()
	{
	}
	
	public void Reset (int nMove)
	{
		Evaluation def = new Evaluation ();
		for (int i = nMove; i < 600; i++) {
			// Every reset slot refers to the same default instance.
			this.m_apEvaluations [i] = def;
		}
	}

	public void Set (int n, int s)
	{
		// Indices of 600 and above are ignored.
		if (n < 600) {
			Evaluation eval = new Evaluation ();
			eval.FillFromInt (s);
			m_apEvaluations [n] = eval;
		}
	}

	private Evaluation[] m_apEvaluations = new Evaluation[600];
}
}
