using System;

namespace FrameWork
{
	/// <summary>
	/// Arguments of a connect event.
	/// </summary>
	public class ConnectArgs : EventArgs
	{
	}
}
