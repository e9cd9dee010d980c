/*
 * Log severity levels, in order from DEBUG up to ERROR.
 */
namespace FrameWork
{
	public enum LogType
	{
		DEBUG,
		INFO,
		WARN,
		ERROR
	}
}
