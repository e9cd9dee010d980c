/*
 * Wraps a call's result and caller state as an IAsyncResult; completion is worked out again on
 * each read from the optional test applied to the current Result, so setting Result can make the
 * call count as complete.
 */
using System;
using System.Threading;

namespace FrameWork
{
	/// <summary>
	/// Result of an asynchronous call; IsCompleted asks the optional test with the result.
	/// </summary>
	public class TAsyncResult<T> : IAsyncResult
	{
		public TAsyncResult(T _result, object _asyncState, Func<T, bool> _funcCompleted)
		{
			this.Result = _result;
			this.AsyncState = _asyncState;
			this.m_funcCompleted = _funcCompleted;
		}

		public T Result { get; set; }

		public object AsyncState { get; private set; }

		public WaitHandle AsyncWaitHandle
		{
			get
			{
				// There is no handle to wait on, so callers must poll IsCompleted.
				return null;
			}
		}

		public bool CompletedSynchronously
		{
			get
			{
				return false;
			}
		}

		public bool IsCompleted
		{
			get
			{
				// Without a test, the call counts as complete at once.
				return this.m_funcCompleted == null || this.m_funcCompleted(this.Result);
			}
		}

		private readonly Func<T, bool> m_funcCompleted;
	}
}
