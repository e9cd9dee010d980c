using System;

namespace FrameWork
{
	/// <summary>
	/// A sized block of a DataBuffer, opened by BeginRead or BeginWrite and closed by Dispose.
	/// </summary>
	public class CBSpecDataSizeSession : IDisposable
	{
		public CBSpecDataSizeSession(Action _end)
		{
			this.m_end = _end;
		}

		public void Dispose()
		{
			this.m_end();
		}

		private readonly Action m_end;
	}
}
