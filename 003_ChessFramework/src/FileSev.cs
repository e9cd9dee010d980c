/*
 * Opens a file made of consecutive compressed items and scans it once to record where each item
 * starts. It then inflates item 0 into a SevHeader. GetHeader and LoadGame take an item index and
 * look up its offset. They read the item at that offset, inflate it with zlib into a DataBuffer,
 * and pass that buffer to the header or game reader. Every method shares one reader stream and the
 * offset list. The offset list is filled in the constructor through Init before any indexed read.
 */
using System;
using System.IO;
using System.Collections.Generic;
using ComponentAce.Compression.Libs.zlib;

using FrameWork;
using FrameWork.Utilities.Diagnostics;

namespace ChessFrameWork
{
    public class FileSev : FileGame
    {
        /// <summary>
        /// Its stream position is shared: CreateSvi walks it from the start, and ReadSevItem seeks
        /// it before each item read.
        /// </summary>
        BinaryReaderExt binReader;
        SevHeader metaHeader;

        /// <summary>
        /// Start offset of each item in file order, so entry i belongs to buffer number i.
        /// </summary>
        List<int> filePositions;

        // Deflate cannot expand its input by more than this factor.
        const ulong MaxDeflateRatio = 1032;

        /// <summary>
        /// With _bCreate the file is opened or created. With _bReadOnly only read access is
        /// requested. Init then scans the file and reads the header.
        /// </summary>
        public FileSev(string _strFileName, bool _bCreate, bool _bReadOnly)
            : base(_strFileName, A.StringTable.Get(2311), false)
        {
            filePositions = new List<int>();

            Stream inputStream = new System.IO.FileStream(_strFileName, _bCreate ? System.IO.FileMode.OpenOrCreate : System.IO.FileMode.Open, _bReadOnly ? System.IO.FileAccess.Read : System.IO.FileAccess.Read | System.IO.FileAccess.Write);
            binReader = new BinaryReaderExt(inputStream);

            Init();
        }

        void Init()
        {
            CreateSvi();
            // Buffer 0 maps straight to offset 0, so this read does not use the offset list. On an
            // empty file it gets a null buffer, and SevHeader catches the resulting exception and
            // keeps default fields.
            ReadHeader();
        }

        void ReadHeader()
        {
            var buf = GetDataBuffer(0);
            metaHeader = new SevHeader();
            var ok = metaHeader.ReadFromDataBuffer(buf);
        }

        /// <summary>
        /// Returns null when the item can't be read, fails the size check, or decompression throws;
        /// the catch swallows all of these. The buffer length is the declared uncompressed size,
        /// not the count UncompressData returns.
        /// </summary>
        public DataBuffer GetDataBuffer(long nBuffer)
        {
            using (ProfiledSection.Create(A.StringTable.Get(4672)))
            {
                DataBuffer dataBuff = null;

                try
                {
                    SEVItem item = new SEVItem();
                    // Rejects a declared size before allocating: 100 compressed bytes allow at
                    // most 103200 uncompressed bytes.
                    if (ReadSevItem(item, nBuffer)
                        && item.UnCompressedSize <= item.CompressedSize * MaxDeflateRatio)
                    {
                        var outLen = item.UnCompressedSize;
                        byte[] inData = new byte[outLen];

                        var uncomSize = UncompressData(item.Buffer, item.CompressedSize, inData, outLen);

                        dataBuff = new DataBuffer(inData, (int)outLen);
                        dataBuff.Rewind();
                    }
                }
                catch
                {
                }

                return dataBuff;
            }
        }

        /// <summary>
        /// Returns false when the index has no offset, the offset is at or past the end of the
        /// stream, or the item read throws.
        /// </summary>
        bool ReadSevItem(SEVItem item, long nBuffer)
        {
            bool bItemRead = false;
            try
            {
                long nOffset = GetGameOffset(nBuffer);

                uint seekPos = (uint)nOffset;
                if (seekPos >= 0)
                {
                    if (seekPos < binReader.BaseStream.Length)
                    {
                        long actualPos = binReader.BaseStream.Seek(seekPos, System.IO.SeekOrigin.Begin);
                        if (actualPos == seekPos)
                        {
                            item.Read(binReader);
                            bItemRead = true;
                        }
                    }
                }
            }
            catch
            {
            }
            return bItemRead;
        }

        /// <summary>
        /// Indices other than 0 go through filePositions. An index beyond the list throws, and
        /// ReadSevItem catches that as a failed read.
        /// </summary>
        long GetGameOffset(long nBuffer)
        {
            if (nBuffer == 0)
            {
                return 0;
            }
            uint bufcount = (uint)nBuffer;
            return filePositions[(int)bufcount];
        }

        /// <summary>
        /// pData is wrapped in a fixed-size MemoryStream, so output longer than it throws; a
        /// decompression error is passed on to the caller. The returned value is the stream length.
        /// </summary>
        uint UncompressData(byte[] pbData, uint uLen, byte[] pData, uint uMaxUncompressLen)
        {
            using (ProfiledSection.Create(A.StringTable.Get(4715)))
            {
                int retLength = 0;

                Stream msIn = new System.IO.MemoryStream(pbData);

                Stream outputStream = new System.IO.MemoryStream(pData);
                ZOutputStream writerStream = null;
                using(ProfiledSection.Create(A.StringTable.Get(4746)))
                {
                    // Built without a compression level, so bytes written to it are inflated into
                    // outputStream.
                    writerStream = new ZOutputStream(outputStream);
                }

                try
                {
                    msIn.Position = 0;
                    // Pushes the whole compressed input through the inflater in one call. Output
                    // past pData's length makes the fixed MemoryStream throw.
                    msIn.CopyTo(writerStream);

                }
                catch(Exception)
                {
                    throw;
                }
                finally
                {
                    // Runs on failure too, so the streams are closed before the exception
                    // continues.
                    uMaxUncompressLen = (uint)outputStream.Length;
                    retLength = (int)uMaxUncompressLen;
                    writerStream.Close();
                    outputStream.Close();
                    msIn.Close();
                }

                return (uint)retLength;
            }
        }

        /// <summary>
        /// Records each position and then skips one item, until the end of the stream. Items of 40
        /// and 60 bytes in a 100-byte file give [0, 40]. An exception ends the scan but keeps the
        /// offsets found so far. An empty file gets the single entry 0.
        /// </summary>
        public void CreateSvi()
        {
            try
            {
                long nOffset = binReader.BaseStream.Seek(0, System.IO.SeekOrigin.Begin);

                while (binReader.BaseStream.Position < binReader.BaseStream.Length)
                {
                    filePositions.Add((int)binReader.BaseStream.Position);

                    SEVItem.SkipItem(binReader);
                }
                //at least one game in a .sev file
                if (filePositions.Count == 0)
                {
                    filePositions.Add(0);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns 0 on success and 1 on any failure. It reads the leading int before the header,
        /// so header parsing starts at byte 4.
        /// </summary>
        public int GetHeader(long _nBuffer, CHeader _hdr)
        {
            int error = 1;
            try
            {
                DataBuffer inData = GetDataBuffer(_nBuffer);
                if (inData != null)
                {
                    inData.Rewind();
                    int hdrType = inData.ReadInt();
                    if (_hdr.ReadFromCBOne(inData))
                        error = 0;
                }
            }
            catch
            {
            }
            return error;
        }

        /// <summary>
        /// Same return codes as GetHeader, but the game reader starts at byte 0 of the inflated
        /// item.
        /// </summary>
        public int LoadGame(long nBuffer, CBGame rGame)
        {
            int error = 1;
            try
            {
                DataBuffer inData = GetDataBuffer(nBuffer);
                if (inData != null)
                {
                    inData.Rewind();
                    if (rGame.ReadFromCBOne(inData))
                        error = 0;
                }
            }
            catch
            {
            }
            return error;
        }


        public SevHeader Header
        {
            get { return metaHeader; }
        }

        public void Close()
        {
            binReader.Close();
        }
    }
}
