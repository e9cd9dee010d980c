/*
 * Pairs a 32-bit unsigned value with its own four-element byte array.
 */
namespace Internals {
    internal class FourByteValue {

        public uint Value;

        public byte[] Bytes = new byte[4];
    }
}
