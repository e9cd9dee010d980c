using System.Collections.Generic;
using System.Linq;

namespace FrameWork
{
	/// <summary>
	/// A subset held as a list of indices; with _bDistinct a repeated index is kept once, at its
	/// first place.
	/// </summary>
	public class ArrayIndexSubset : IIndexSubset
	{
		public ArrayIndexSubset(IEnumerable<int> _enuInx, bool _bDistinct)
		{
			this.m_lstInx = (_bDistinct ? _enuInx.Distinct() : _enuInx).ToList();
		}

		public int Count
		{
			get { return this.m_lstInx.Count; }
		}

		public int this[int _inx]
		{
			get { return this.m_lstInx[_inx]; }
		}

		public void OnDelete(IEnumerable<int> _enuInx)
		{
			this.m_lstInx.RemoveAll(_enuInx.Contains);
		}

		public void Dispose()
		{
		}

		private readonly List<int> m_lstInx;
	}
}
