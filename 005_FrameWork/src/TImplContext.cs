using System;

namespace FrameWork
{
	/// <summary>
	/// A pending call: its result and the callback invoked with it.
	/// </summary>
	public class TImplContext<T>
	{
		public TAsyncResult<T> Result { get; set; }

		public AsyncCallback Callback { get; set; }
	}
}
