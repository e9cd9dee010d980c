using System.IO;

namespace ChessFrameWork
{
    /// <summary>
    /// Base of the game files (FileSev); it keeps nothing, FileSev reads everything itself.
    /// </summary>
    public class FileGame
    {
        protected FileGame(string _strFileName, string _strKind, bool _bFlag)
        {
        }
    }

    public class BinaryReaderExt : BinaryReader
    {
        public BinaryReaderExt(Stream _stm) : base(_stm)
        {
        }
    }

    /// <summary>
    /// One item of a .sev file: the compressed size, the inflated size (both uint32 little-endian),
    /// then the compressed bytes (zlib).
    /// </summary>
    public class SEVItem
    {
        public uint CompressedSize;
        public uint UnCompressedSize;
        public byte[] Buffer;

        public void Read(BinaryReaderExt _rdr)
        {
            CompressedSize = _rdr.ReadUInt32();
            UnCompressedSize = _rdr.ReadUInt32();
            Buffer = _rdr.ReadBytes((int)CompressedSize);
        }

        public static void SkipItem(BinaryReaderExt _rdr)
        {
            uint nSize = _rdr.ReadUInt32();
            _rdr.ReadUInt32();
            _rdr.BaseStream.Seek(nSize, SeekOrigin.Current);
        }
    }
}
