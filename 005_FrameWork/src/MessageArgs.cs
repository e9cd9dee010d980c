using System;

namespace FrameWork
{
	/// <summary>
	/// Arguments of a message event.
	/// </summary>
	public class MessageArgs : EventArgs
	{
	}
}
