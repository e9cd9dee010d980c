/*
 * Contract for any source that returns a Guid from GetHWGuid.
 */
using System;


namespace FrameWork
{
	public interface IGuidSource
	{
		Guid GetHWGuid();
	}
}
