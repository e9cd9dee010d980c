/*
 * Wraps a Guid that travels as exactly 16 bytes in Guid.ToByteArray order, which new Guid(bytes)
 * reads back. One static source, shared by all instances, supplies the hardware id.
 */
using System;

namespace FrameWork
{
	/// <summary>
	/// A 16-byte id; the hardware id comes from HWGuidSource, zero while none is set.
	/// </summary>
	public class CBGuid
	{
		public CBGuid()
		{
		}

		public CBGuid(Guid _guid)
		{
			this.m_guid = _guid;
		}

		public static IGuidSource HWGuidSource
		{
			set
			{
				CBGuid.s_hwGuidSource = value;
			}
		}

		public static CBGuid SCreateFromHardware()
		{
			return new CBGuid(CBGuid.s_hwGuidSource != null ? CBGuid.s_hwGuidSource.GetHWGuid() : Guid.Empty);
		}

		public bool IsZero()
		{
			return this.m_guid == Guid.Empty;
		}

		public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			byte[] aBytes = new byte[16];
			// With fewer than 16 bytes left it returns false and keeps the old id.
			if (!_pDataBuf.ReadData(aBytes, 16))
			{
				return false;
			}
			this.m_guid = new Guid(aBytes);
			return true;
		}

		public void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteData(this.m_guid.ToByteArray(), 16);
		}

		private static IGuidSource s_hwGuidSource;

		private Guid m_guid;
	}
}
