/*
 * Computes a 32-bit hash of a string's UTF-16 characters and names the bit flags and masks used
 * for keywords.
 */
using System;

namespace ChessFrameWork.Keywords
{
    internal sealed class KeywordHash
    {
        /// <summary>
        /// Applies 32-bit FNV-1a to each char: XOR, then multiply, wrapping on overflow as unsigned
        /// arithmetic does by default. A null string yields 0 instead of throwing.
        /// </summary>
        internal static UInt32 Compute(String str)
        {
            UInt32 hash = 0;
            if (null != str)
            {
                hash = 2166136261;
                for (Int32 i = 0; i < str.Length; i++)
                    hash = (str[i] ^ hash) * 16777619;
            }
            return hash;
        }
    }

    /// <summary>
    /// The mask names spell out their hex values: Mask0F is 15, Mask30 is 48, and Mask6540 and
    /// Mask6A80 are the OR of their listed bits.
    /// </summary>
    [Flags]
    internal enum KeywordBits
    {
        None       = 0,
        Flag1      = 1 << 0,
        Flag2      = 1 << 1,
        Flag4      = 1 << 2,
        Flag8      = 1 << 3,
        Mask0F     = Flag1 | Flag2 | Flag4 | Flag8,
        Flag10     = 1 << 4,
        Flag20     = 1 << 5,
        Mask30     = Flag10 | Flag20,
        Flag40     = 1 << 6,
        Flag80     = 1 << 7,
        Flag100    = 1 << 8,
        Flag200    = 1 << 9,
        Flag400    = 1 << 10,
        Flag800    = 1 << 11,
        Flag2000   = 1 << 13,
        Flag4000   = 1 << 14,
        Mask6540   = Flag4000 | Flag2000 | Flag400 | Flag100 | Flag40,
        Mask6A80   = Flag4000 | Flag2000 | Flag800 | Flag200 | Flag80,
        Flag10000  = 1 << 16,
        Flag20000  = 1 << 17,
        Flag40000  = 1 << 18,
        Mask60000  = Flag20000 | Flag40000
    }
}
