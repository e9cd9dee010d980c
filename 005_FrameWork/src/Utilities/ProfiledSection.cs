using System;

namespace FrameWork.Utilities.Diagnostics
{
	/// <summary>
	/// A timed section of code; disposing it logs the time taken.
	/// </summary>
	public static class ProfiledSection
	{
		public static IDisposable Create(string _strName)
		{
			return InOutTrace.Create(_strName);
		}
	}
}
