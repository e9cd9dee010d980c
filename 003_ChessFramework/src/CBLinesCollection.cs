/*
 * Keeps an ordered list of CBLine objects and reads and writes it in two binary layouts. It also
 * offers indexing and value equality. Both layouts start with a one-byte line count followed by
 * each line's record. The factories check that byte and return null instead of a collection when
 * it is out of range or the read reports failure. WriteToDataBuffer2 leaves out empty lines and
 * patches the count byte afterwards, so a reader sees only the lines actually written.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    /// a collection of CBLines
    /// </summary>
    public class CBLinesCollection : IEnumerable<CBLine>
    {
        /// <summary>
        /// Upper bound on the count byte accepted by the version-1 factory.
        /// </summary>
        private const int MAX_LINE = 126;
        /// <summary>
        /// A count byte with this bit set is rejected by ReadFromDataBufferFactory2.
        /// </summary>
        private const int UNIQUE_ID_BIT = 0x80;

        public CBLinesCollection(CBLinesCollection rRef)
        {
            // A null rRef gives an empty collection with status 0.
            if (rRef != null)
            {
                m_status = rRef.m_status;
                for (int i = 0; i < rRef.m_Lines.Count; i++)
                {
                    // Each source line is rebuilt through the CBLine copy constructor instead of
                    // adding the same object.
                    CBLine aLine = new CBLine(rRef.m_Lines[i]);
                    m_Lines.Add(aLine);
                }
            }
        }

        public CBLinesCollection()
        {
        }

        public int Status {
            get
            {
                return m_status;
            }
            set
            {
                m_status = value;
            }
        }

        public static CBLinesCollection ReadFromDataBufferFactory(DataBuffer _buf)
        {
            byte nLines = _buf.ReadByte(); // no common frag
            // For example, a byte of 3 reads three lines, while 0 or anything from 127 to 255
            // yields null.
            if (nLines > 0 && nLines <= MAX_LINE)
            {
                CBLinesCollection newLines = new CBLinesCollection();

                if (newLines.ReadFromDataBuffer(nLines, _buf))
                {
                    return newLines;
                }
            }
            return null;
        }

        public static CBLinesCollection ReadFromDataBufferFactory2(DataBuffer _buf)
        {
            byte nLines = _buf.ReadByte(); // no common frag
            // For example, 0x83 yields null and 0x03 reads three lines; 0 passes this test but
            // ReadFromDataBuffer2 then returns false, so the factory still yields null.
            if ((nLines & UNIQUE_ID_BIT) > 0)
            {
                return null;
            }


            CBLinesCollection newLines = new CBLinesCollection();

            if (newLines.ReadFromDataBuffer2(nLines, _buf))
            {
                return newLines;
            }
            return null;
        }

        public bool ReadFromDataBuffer(byte _nLines, DataBuffer rBuf)
        {
            // Every line read is appended, and the method returns true exactly when _nLines is
            // nonzero.
            for (int i = 0 ; i < _nLines; i++)
            {
                CBLine aLine = new CBLine();
                bool retVal = aLine.ReadFromDataBuffer(rBuf);
                Append(aLine);
            }

            return (_nLines > 0);
        }

        // _nLines without header byte  #version 2 !
        public bool ReadFromDataBuffer2(byte _nLines, DataBuffer rBuf)
        {
            for (int i = 0; i < _nLines; i++)
            {
                CBLine newLine = new CBLine();

                // Every line in this layout is read as classical chess.
                bool retVal = newLine.ReadFromDataBuffer2(rBuf, GameType.GAME_TYPE_CLASSICAL_CHESS);
                Append(newLine);
            }

            return (_nLines > 0);
        }

        public void WriteToDataBuffer(DataBuffer rBuf)
        {
            // The count is a single byte, so it only round-trips for up to 255 lines, and the
            // version-1 factory accepts at most 126.
            rBuf.WriteBYTE((byte)m_Lines.Count);
            foreach (CBLine aCBLine in m_Lines)
            {
                aCBLine.WriteToDataBuffer(rBuf);
            }
        }

        public void WriteToDataBuffer2(DataBuffer rBuf)
        {
            // The position of the count byte is kept so it can be overwritten once the number of
            // skipped lines is known.
            int iStartLines = rBuf.GetPos();

            rBuf.WriteBYTE((byte)m_Lines.Count);
            int nSkip = 0;
            foreach (CBLine line in m_Lines)
            {
                if (line.Count() > 0) // skip empty lines
                {
                    line.WriteToDataBuffer2(rBuf);
                }
                else
                {
                    ++nSkip;
                }
            }
            // For example, with four lines of which one is empty, 4 is written first, then the
            // writer seeks back, writes 3 and returns to the end of the last line.
            if (nSkip > 0)      // oops, need patch
            {
                int iCurrPos = rBuf.GetPos();
                rBuf.SetPos(iStartLines);
                rBuf.WriteBYTE((byte)(m_Lines.Count - nSkip));
                rBuf.SetPos(iCurrPos);
            }

        }

        /// <summary>
        /// Always returns 0.
        /// </summary>
        public int Append(CBLine cbLine)
        {
            m_Lines.Add(cbLine);

            return 0;
        }

        public int Count()
        {
            return m_Lines.Count;
        }

        /// <summary>
        /// first is the longest line, others are variations
        /// </summary>
        public int RemoveAt(int _which)
        {
            // Later lines shift down one index; an out-of-range index throws as List.RemoveAt
            // does.
            m_Lines.RemoveAt(_which);
            return 0;
        }

        public override bool Equals(Object obj)
        {
            CBLinesCollection p = obj as CBLinesCollection;

            if (p != null)
            {
                // Collections are equal only with the same number of lines and pairwise equal
                // lines in the same order.
                if (m_Lines.Count == p.m_Lines.Count)
                {
                    for (int i = 0; i < m_Lines.Count; i++)
                    {
                        if (m_Lines[i].Equals(p.m_Lines[i]) == false)
                        {
                            return false;
                        }
                    }
                    return true;
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            // XOR of line hashes ignores order, so equal collections hash alike; an empty
            // collection hashes to 0.
            int nRetVal = 0;
            foreach (CBLine aLine in m_Lines)
            {
                nRetVal ^= aLine.GetHashCode();
            }

            return nRetVal;
        }

        public CBLine this[int _inx]
        {
            get
            {
                return m_Lines[_inx];
            }
            set
            {
                m_Lines[_inx] = value;
            }
        }

        public IEnumerator<CBLine> GetEnumerator()
        {
            return m_Lines.GetEnumerator();  // impl IEnumerable
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return m_Lines.GetEnumerator();
        }

        /// <summary>
        /// Appends an empty line and returns it so the caller can fill it in place.
        /// </summary>
        public CBLine NewLine()
        {
            CBLine aCBLine = new CBLine();
            m_Lines.Add(aCBLine);

            return aCBLine;
        }

        // data
        private int m_status;
        private List<CBLine> m_Lines = new List<CBLine>();

    } // class CBLinesCollection
} // public name space ChessFrameWork
