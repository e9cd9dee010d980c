/*
 * Reads a resource stream by skipping its first three bytes and complementing the fourth into a
 * flag byte. It returns the remaining bytes, bitwise-inverted when bit 5 of that flag is set.
 */
using System.IO;
using System.Security.Cryptography;

namespace ValviNix.Extern
{
    internal class ResourceDecoder
    {
        public ResourceDecoder() { }

        internal static byte[] Decode(long key, Stream stream)
        {
            int i;
            for (i = 1; i < 4; i++) { int j = stream.ReadByte(); }
            ushort marker = (ushort)stream.ReadByte(); marker = (ushort)(~marker);
            // The stream must be seekable, because the buffer size comes from Length minus
            // Position.
            byte[] ba1 = new byte[stream.Length - stream.Position];
            int bytesRead = stream.Read(ba1, 0, ba1.Length);
            if ((marker & (1 << 5)) != 0)
                for (int j = 0; j < ba1.Length; j++) { ba1[j] = (byte)(~ba1[j]); }
            return ba1;
        }
    }
}
