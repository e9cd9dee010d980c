using System;
using System.Threading.Tasks;

namespace FrameWork
{
	/// <summary>
	/// Runs a function on the thread pool in the Begin/End pattern.
	/// </summary>
	public static class AsyncImpl
	{
		public static IAsyncResult BeginAsyncInvoke<T>(Func<T> _func, AsyncCallback _cb, object _ctx)
		{
			Task<T> task = Task.Factory.StartNew<T>(_state => _func(), _ctx, System.Threading.CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
			if (_cb != null)
			{
				task.ContinueWith(_t => _cb(_t));
			}
			return task;
		}

		/// <summary>
		/// Waits for the result; an exception of the function is thrown here.
		/// </summary>
		public static T EndAsyncInvoke<T>(IAsyncResult _ar)
		{
			return ((Task<T>)_ar).GetAwaiter().GetResult();
		}
	}
}
