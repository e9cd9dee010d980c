/*
 * Sink that receives one log entry as a level, a tag and a message.
 */
namespace FrameWork
{
	public interface ILogAppender
	{
		void Log(LogType _level, string _strTag, string _strMsg);
	}
}
