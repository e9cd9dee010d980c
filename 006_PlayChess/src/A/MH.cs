using System;
using System.Linq;
using System.Text;
using System.Reflection;

using System.Runtime.CompilerServices;

namespace A
{
    class MH
    {
        static MH()
        {
#if !H
            if (D == null)
            {
                byte[] bytes = Convert.FromBase64String(MH.resourceName64);
                var name = System.Text.Encoding.UTF8.GetString(bytes, 0, bytes.Length);
                var sm = Assembly.GetExecutingAssembly().GetManifestResourceStream(name);
                D = IH.D(0x61L, sm);
            }
#endif
        }
#pragma warning disable 0414
        internal static byte[] D = null;

        private const string resourceName64 = "UGxheUNoZXNzJA==";
        //
        // Extract string from buffer
        internal static string T(int offset)
        {
            int length = 0;
            if ((MH.D[offset] & 0x80) == 0)
            {
                length = MH.D[offset]; ++offset;
            }
            else
            {
                if ((MH.D[offset] & 0x40) == 0)
                {
                    length = (MH.D[offset] & ~0x80) << 8;
                    length |= MH.D[offset + 1];
                    offset += 2;
                }
                else
                {
                    length = (MH.D[offset] & ~0xC0) << 24;
                    length |= MH.D[offset + 1] << 16;
                    length |= MH.D[offset + 2] << 8;
                    length |= MH.D[offset + 3];
                    offset += 4;
                }
            }
            if (length < 1)
            {
                return String.Empty;
            }
            var s = System.Text.Encoding.Unicode.GetString(MH.D, offset, length);

            return s;
        }
#pragma warning restore 0414
    }

}
