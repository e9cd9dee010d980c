using System;
using System.Diagnostics;

namespace FrameWork.Utilities.Diagnostics
{
	/// <summary>
	/// Logs entering a section when created and leaving it, with the time taken, when disposed.
	/// </summary>
	public class InOutTrace : IDisposable
	{
		private InOutTrace(string _strName)
		{
			this.m_strName = _strName;
			Logger.Debug("Trace", "in {0}", _strName);
		}

		public static InOutTrace Create(string _strName, params object[] _args)
		{
			return new InOutTrace(_strName);
		}

		public void Dispose()
		{
			Logger.Debug("Trace", "out {0} {1} ms", this.m_strName, this.m_watch.ElapsedMilliseconds);
		}

		private readonly string m_strName;

		private readonly Stopwatch m_watch = Stopwatch.StartNew();
	}
}
