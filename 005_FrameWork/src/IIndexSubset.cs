/*
 * Disposable read-only view of integer indices, with a count, positional access and notice of
 * deleted indices.
 */
using System;
using System.Collections.Generic;


namespace FrameWork
{
	public interface IIndexSubset : IDisposable
	{
		int Count
		{
			get;
		}

		int this[int _inx]
		{
			get;
		}

		void OnDelete(IEnumerable<int> _enuInx);
	}
}
