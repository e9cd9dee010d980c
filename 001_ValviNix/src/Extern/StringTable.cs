/*
 * Loads one embedded resource, decoded once in the static constructor before the first use of Get.
 * Get then reads length-prefixed UTF-16 strings out of it by byte offset.
 */
namespace ValviNix.Extern
{
    internal class StringTable
    {
        internal static byte[] Data;

        /// <summary>
        /// If the named resource is absent, the stream is null and Decode throws here. The type
        /// initializer then fails, so every later StringTable access fails too.
        /// </summary>
        static StringTable()
        {
            {
                if (Data == null)
                {
                    string sz_ge_oubli = "Q0JBdXRoRHJvaWQk";
                    var ba1_ge_oubli =
                        System.Convert.FromBase64String(sz_ge_oubli);
                    string loc_className =
                        System.Text.Encoding.UTF8.GetString(
                            ba1_ge_oubli, 0,
                            ba1_ge_oubli.Length);
                    var ar_raw =
                        System.Reflection.Assembly.GetExecutingAssembly()
                            .GetManifestResourceStream(loc_className);
                    Data = ResourceDecoder.Decode(97L, ar_raw);
                }
            }
        }

        public StringTable() { }

        /// <summary>
        /// The prefix is big-endian: top bit clear means a one-byte length (0–127), bits 10 mean
        /// two bytes holding 14 bits, and bits 11 mean four bytes holding 30 bits. For example,
        /// bytes 0x81 0x20 give (0x01 &lt;&lt; 8) | 0x20 = 288, and the offset advances by 2.
        /// </summary>
        internal static string Get(int offset)
        {
            int len = 0;
            if ((Data[offset] & 128) == 0)
            {
                len = Data[offset];
                ++offset;
            }
            else if ((Data[offset] & 64) == 0)
            {
                len = (Data[offset] & ~128) << 8;
                len |= Data[offset + 1];
                offset += 2;
            }
            else
            {
                len = (Data[offset] & ~192) << 24;
                len |= Data[offset + 1] << 16;
                len |= Data[offset + 2] << 8;
                len |= Data[offset + 3];
                offset += 4;
            }
            if (len < 1)
            {
                return string.Empty;
            }
            // len counts bytes, not characters, and UTF-16 uses two bytes per character, so 288
            // bytes decode to 144 characters.
            string ret = System.Text.Encoding.Unicode.GetString(Data, offset, len);
            return ret;
        }
    }
}
