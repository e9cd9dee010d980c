/*
 * The four level methods differ only in the LogType they pass, and all of them go through Log, so
 * the line format is set in one place.
 */
using System;

namespace FrameWork
{
	/// <summary>
	/// Writes one line to standard error: level, tag and the formatted message.
	/// </summary>
	public static class Logger
	{
		public static void Debug(string _strTag, string _strMsg, params object[] _args)
		{
			Logger.Log(LogType.DEBUG, _strTag, _strMsg, _args);
		}

		public static void Info(string _strTag, string _strMsg, params object[] _args)
		{
			Logger.Log(LogType.INFO, _strTag, _strMsg, _args);
		}

		public static void Warn(string _strTag, string _strMsg, params object[] _args)
		{
			Logger.Log(LogType.WARN, _strTag, _strMsg, _args);
		}

		public static void Error(string _strTag, string _strMsg, params object[] _args)
		{
			Logger.Log(LogType.ERROR, _strTag, _strMsg, _args);
		}

		private static void Log(LogType _level, string _strTag, string _strMsg, object[] _args)
		{
			// With no arguments the message is written as it is, so braces in it need no escaping.
			// Example: Warn("Net", "lost {0}", 3) writes "lost 3" after the level and "Net:".
			string strText = (_args == null || _args.Length == 0) ? _strMsg : string.Format(_strMsg, _args);
			Console.Error.WriteLine("{0} {1}: {2}", _level, _strTag, strText);
		}
	}
}
