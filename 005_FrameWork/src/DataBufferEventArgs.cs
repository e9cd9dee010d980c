using System;

namespace FrameWork
{
	/// <summary>
	/// Arguments of a data buffer event.
	/// </summary>
	public class DataBufferEventArgs : EventArgs
	{
	}
}
