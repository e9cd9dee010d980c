/*
 * A static constructor loads a byte array once from an embedded resource. The resource name is
 * Base64-decoded first, and the stream is passed to RQ.D. GetString then reads a length-prefixed
 * UTF-16 string that starts at a given byte offset in that array.
 */
namespace A
{
	using System;
	using System.IO;
	using System.Reflection;
	
	
	internal class LiteralRes
	{
		static LiteralRes()
		{
			if ( ByteResString == null)
			{
				var bytesResName = "RmxhZ3NSZXMk";
				bytesResName = System.Text.Encoding.UTF8.GetString( Convert.FromBase64String( bytesResName)); 
				Stream strm = Assembly.GetExecutingAssembly().GetManifestResourceStream( bytesResName);
				ByteResString = RQ.D( 97L, strm);
			}
		}
		internal static byte[] ByteResString; 

		internal static string GetString( int index) //string offset idx
		{
			int size = 0;
			// The top bits of the first byte choose the prefix width. 0 gives one byte, 10 gives
			// two bytes (14 bits), and 11 gives four bytes (30 bits). For example, 0x81 0x04 gives
			// size (1<<8)|4 = 260 bytes, which is 130 UTF-16 characters.
			if ( (ByteResString[ index] & 0x80) == 0)
			{//1 Byte length
				size = ByteResString[ index];
				index += 1;
			}
			else if ( (ByteResString[ index] & 0x40) == 0)
			{//2 Byte length
				size = (ByteResString[ index] & ~(0x80)) << 8;
				size |= (int) ByteResString[ index + 1];
				index += 2;
			}
			else
			{//4 Byte length
				size = (ByteResString[ index] & ~(0x80 + 0x40)) << 24;
				size |= (int)(ByteResString[ index + 1]) << 16;
				size |= (int)(ByteResString[ index + 2]) << 8;
				size |= (int)(ByteResString[ index + 3]);
				index +=4;
			}
			if ( size < 1)
				return string.Empty;
			string str = System.Text.Encoding.Unicode.GetString( ByteResString, index, size);
			return str;
		}

	}
}
