namespace FrameWork
{
	/// <summary>
	/// Message event arguments carrying the message; a handler sets Handled when it took it.
	/// </summary>
	public class TMessageArgs<T> : MessageArgs
	{
		public TMessageArgs(T _msg)
		{
			this.Message = _msg;
		}

		public T Message { get; private set; }

		public bool Handled { get; set; }
	}
}
