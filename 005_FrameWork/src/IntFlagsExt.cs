/*
 * Tests and changes bits of an int, or of a flag enum through Convert.ToInt32.
 */
using System;

namespace FrameWork
{
	/// <summary>
	/// Bit flag tests and sets on ints and flag enums.
	/// </summary>
	public static class IntFlagsExt
	{
		public static bool Is(this int _nFlags, int _nFlag)
		{
			// All bits must be set: Is(5, 4) is true, Is(5, 6) is false.
			return (_nFlags & _nFlag) == _nFlag;
		}

		public static bool Is<T>(this int _nFlags, T _flag) where T : struct, Enum
		{
			return _nFlags.Is(Convert.ToInt32(_flag));
		}

		public static bool Is<T>(this T _flags, T _flag) where T : struct, Enum
		{
			return Convert.ToInt32(_flags).Is(Convert.ToInt32(_flag));
		}

		public static int Set(this int _nFlags, int _nFlag, bool _bOn)
		{
			// Example: Set(5, 4, false) is 1.
			return _bOn ? (_nFlags | _nFlag) : (_nFlags & ~_nFlag);
		}

		public static T Set<T>(this T _flags, T _flag, bool _bOn) where T : struct, Enum
		{
			return (T)Enum.ToObject(typeof(T), Convert.ToInt32(_flags).Set(Convert.ToInt32(_flag), _bOn));
		}

		/// <summary>
		/// Any shared bit is enough; it is not an extension, so it is called as IntFlagsExt.IsAny.
		/// </summary>
		public static bool IsAny<T>(T _flags, T _flag) where T : struct, Enum
		{
			return (Convert.ToInt32(_flags) & Convert.ToInt32(_flag)) != 0;
		}
	}
}
