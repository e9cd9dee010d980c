/*
 * Reads the assembly's string literals from an embedded resource and returns them by byte offset.
 * It also builds a ResourceManager on first use, taking its base name and keys from that table.
 * StringTable's static constructor loads the whole blob once through StringTableReader before any
 * Get call, and LibResources relies on Get for every resource name it uses.
 */
using System;
using System.Text;
using System.IO;

namespace A
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
	[global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
	internal class LibResources
	{
		private static global::System.Resources.ResourceManager resourceMan;

		private static global::System.Globalization.CultureInfo resourceCulture;

		// <summary>
		//   Returns the cached ResourceManager instance used by this class.
		// </summary>
		[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static global::System.Resources.ResourceManager ResourceManager {
			get {
				// The manager is created on first access and then cached. Its base name comes from
				// the string table, so StringTable's static constructor runs before it.
				if ((resourceMan == null)) {
					global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager(StringTable.Get(1), typeof(LibResources).Assembly);
					resourceMan = temp;
				}
				return resourceMan;
			}
		}

		internal static string DATABASE_NAME {
			get {
				// resourceCulture is never assigned here, so it stays null and
				// ResourceManager.GetString falls back to the current UI culture.
				return ResourceManager.GetString(StringTable.Get(10), resourceCulture);
			}
		}
	}
	
	internal class StringTable
	{
		internal static byte[] Data; // encoded string literals of the assembly
		
		static StringTable()
		{
			if (Data == null)
			{
				const string rbm = "Q2hlc3NGcmFtZXdvcmtNb25vTGliJA==";
				var cb = System.Convert.FromBase64String(rbm);
				var rn = System.Text.Encoding.UTF8.GetString(cb, 0, cb.Length);
				// The resource name is the UTF-8 text of the Base64 constant above.
				System.IO.Stream s = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(rn);
				Data = StringTableReader.Read(97, s);
			}
		}
		
		internal static string Get(int offset)
		{
			int vl = 0;
			// Each entry is a big-endian length prefix followed by UTF-16LE bytes. If the high bit
			// is clear, the length is one byte (0 to 127); top bits 10 give a 14-bit length over
			// two bytes; top bits 11 give a 30-bit length over four. For example, 0x81 0x00 gives
			// 256 bytes, which is 128 characters.
			if ((Data[offset] & 0x80) == 0)
			{
				vl = Data[offset];
				offset++;
			}
			else if ((Data[offset] & 0x40) == 0)
			{
				vl = ((Data[offset] & ~0x80) << 8);
				vl |= Data[offset + 1];
				offset += 2;
			}
			else
			{
				vl = ((Data[offset] & ~0xC0) << 24);
				vl |= ((Data[offset + 1]) << 16);
				vl |= ((Data[offset + 2]) <<  8);
				vl |=  (Data[offset + 3]);
				offset += 4;
			}
			// The length counts bytes, not characters, and a zero length yields an empty string.
			if (vl < 1) return string.Empty;
			string retVal = System.Text.Encoding.Unicode.GetString(Data, offset, vl);
			return retVal;
		}
	}

	internal class StringTableReader
	{
		internal static byte[] Read(long seed, System.IO.Stream stream)
		{
			int i;
			// Three header bytes are skipped. The fourth is inverted, and its 0x20 bit decides
			// whether every remaining byte is bitwise inverted.
			for (i = 1; i < 4; ++i) { int isck = stream.ReadByte(); }
			ushort crc = (ushort)stream.ReadByte();
			crc = (ushort)~crc;
			byte[] ret = new byte[stream.Length - stream.Position];
			int len = stream.Read(ret, 0, ret.Length);
			if ((crc & 0x20) != 0)
			{
				for (int i1 = 0; i1 < ret.Length; ++i1)
					ret[i1] = (byte)~ret[i1];
			}
			return ret;
		}
	}
}
