/*
 * Skips three header bytes, reads one flag byte and returns every byte after it, inverting each
 * byte when bit 0x20 of the inverted flag is set.
 */
using System;
using System.IO;

using System.Runtime.CompilerServices;

namespace A
{
    class IH
    {
        internal static byte[] D(long key, Stream stream)
        {
            // Throw away CRC which we don't need
            for (int x = 1; x < 4; ++x)
            {
                int t = stream.ReadByte();
            }
            // Flags
            ushort flags = (ushort)stream.ReadByte();
            // The flag is stored inverted: a stored 0xDF becomes 0x20 and turns inversion on,
            // while end of stream (-1) inverts to zero and leaves the bytes as read.
            flags = (ushort)~flags;
            // This is sized from Length and Position, so the stream must be seekable.
            var rest = new byte[stream.Length - stream.Position];
            stream.Read(rest, 0, rest.Length);
            // obfuscated?
            if ((flags & 0x20) != 0)
            {
                for (int x = 0; x < rest.Length; ++x)
                {
                    rest[x] = (byte)~rest[x];
                }
            }
            return rest;
        }
    }

}
