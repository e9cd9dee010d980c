/*
 * Empty event arguments for a YOURID notification; they carry no data.
 */
using System;


namespace FrameWork.SSubFrmwrk
{
	public class YourIdEventArgs : EventArgs
	{
		public YourIdEventArgs()
		{
		}
	}
}
