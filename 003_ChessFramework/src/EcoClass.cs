/*
 * Maps chess positions to opening classification codes using a table read from a binary stream of
 * fixed-size records, each turned into a 32-byte position hash. The table is kept sorted by hash
 * so that SearchEco can binary-search a probe built from the live position with the same hashing,
 * after optionally recoding the side-to-move king byte. Classify plays a game's main line up to a
 * stored move limit, then walks backward, retracting one move at a time, until some position
 * matches. A static constructor loads one shared instance from an embedded resource, and Instance
 * returns it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace ChessFrameWork
{
    public class EcoClass
    {
        private readonly List<EcoEntry> m_List;
        /// <summary>
        /// Move limit read from the stream's first two bytes; Classify never plays more main-line
        /// moves than this.
        /// </summary>
        private readonly int m_ushMaxMoves;
        /// <summary>
        /// When set, PosToBuff rewrites the byte of the side-to-move king before hashing, so
        /// lookups can match entries hashed the same way.
        /// </summary>
        private readonly bool m_recodeKingOnMove;
        private static EcoClass s_pEco;

        public EcoClass(Stream _stmFile, bool _recodeKingOnMove)
        {
            m_recodeKingOnMove = _recodeKingOnMove;
            using (var reader = new BinaryReader(_stmFile))
            {
                m_ushMaxMoves = reader.ReadUInt16();
                // After the 2-byte header, each record is 26 bytes: a 2-byte code plus a 24-byte
                // blob. A 2602-byte stream gives (2602 - 2) / 26 = 100 records, and a trailing
                // partial record is ignored.
                int size = ((int)_stmFile.Length - 2) / 26;
                m_List = new List<EcoEntry>(size);
                var cp = new byte[24]; // HP_DATA
                var cb = new byte[64]; // HB_DATA
                for (int i = 0; i < size; i++)
                {
                    // The scratch buffers are reused for every record, so they are cleared first
                    // to keep the previous record's bytes out of the hash.
                    Array.Clear(cp, 0, cp.Length);
                    Array.Clear(cb, 0, cb.Length);
                    var rec = new EcoEntry();
                    rec.InitFromStream(reader, cb, cp);
                    m_List.Add(rec);
                }
            }
            // check from file sorting
            for (int i = 0; i < m_List.Count - 1; ++i)
            {
                var xi = m_List[i];
                var xj = m_List[i + 1];
                // BinarySearch in SearchEco needs the list ordered by hash. One out-of-order pair
                // triggers a single full sort; otherwise the file order is kept.
                if (EcoEntry.Comparer.Compare(xi, xj) > 0)
                {
                    m_List.Sort(EcoEntry.Comparer);
                    break;
                }
            }
        }

        static EcoClass()
        {
            NewEcoClass();
        }

        /** <returns>true if successfull</returns> */
        public bool SearchEco(ChessPosition _pos, out ushort _res)
        {
            _res = 0;
            var sbuf_pos = new byte[64];
            PosToBuff(_pos, sbuf_pos);
            var cp = new byte[32];
            HashCalculator.GetHashFromPosition(sbuf_pos, cp);
            var probe = new EcoEntry(0, cp);
            // The comparer looks at hashes only, so the probe's zero code has no effect; a
            // negative result means no entry has this exact hash.
            int res = m_List.BinarySearch(probe, EcoEntry.Comparer);
            if (res < 0) return false;
            _res = m_List[res].EcoCode;
            return true;
        }

        /** converts chessPositon to 64 bytes */
        private void PosToBuff(ChessPosition _pos, byte[] _pBuff)
        {
            var kp = PieceExt.SetSide(Piece.KING, _pos.SideToMove);
            for (int i = 0; i < 64; i++)
            {
                Piece p = _pos[i];
                _pBuff[i] = (byte)p;
                // The bit operations keep only bit 3 of the king byte and set bits 0 to 2, so 13
                // (1101) becomes 15 and 6 (0110) becomes 7.
                if (m_recodeKingOnMove && p == kp)
                {
                    // let only right castling flags of king
                    _pBuff[i] &= 8;
                    _pBuff[i] |= 7; // recode for castling
                }
            }
        }
        /** <returns>true if successfull</returns> */
        public bool Classify(CBGame _gm)
        {
            ushort nEco;
            if (Classify(_gm, out nEco))
            {
                _gm.Header.ECOCode = nEco;
                return true;
            }
            return false;
        }
        /** <returns>true if successfull</returns> */
        public bool Classify(CBGame _gm, out ushort _res)
        {
            int _;
            return Classify(_gm, out _res, out _);
        }

        /** <returns>true if successfull</returns> */
        public bool Classify(CBGame _gm, out ushort _res, out int _ecoMv)
        {
            _ecoMv = -1;
            StartPosition sp = _gm.Moves.StartPosInfo;
            var pos = new ChessPosition();
            if (!sp.NormalInit) pos = new ChessPosition(sp.Position);
            CBLine ml = _gm.Moves.MainLine;
            // Example: with a limit of 30 and a 12-move main line, 12 moves are played and the
            // search starts after move 12.
            int mvsToUse = Math.Min(m_ushMaxMoves, ml.Count());
            for (int i = 0; i < mvsToUse; i++)
            {
                pos.Execute(ml[i]);
            }
            _res = 0;
            // The deepest position is tried first, so the longest matching opening wins, and on a
            // hit _ecoMv is the number of moves played. The position before the first move is
            // never looked up.
            for (int i = mvsToUse; i > 0; i--)
            {
                // try recent eco
                if (SearchEco(pos, out _res))
                {
                    // found eco
                    _ecoMv = i;
                    return true;
                }
                pos.Retract(ml[i - 1]);
            }
            return false;
        }

        static void NewEcoClass(Stream _stm, bool _recodeKing)
        {
            s_pEco = new EcoClass(_stm, _recodeKing);
        }
        static void NewEcoClass()
        {
            using (Stream istrm = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream("ChessCore.ecokb"))
            {
                NewEcoClass(istrm, true);
            }
        }
        public static EcoClass Instance
        {
            get { return s_pEco; }
        }


        private class EcoEntry
        {
            private ushort m_ecoCode;
            private readonly byte[] m_hash = new byte[32]; // HB_HASH_LENGTH
            public EcoEntry(ushort _ecoCode, byte[] _hash)
            {
                m_ecoCode = _ecoCode;
                m_hash = _hash;
            }
            public EcoEntry() { }
            private static readonly Comparator s_comparator = new Comparator();
            public static IComparer<EcoEntry> Comparer { get { return s_comparator; } }
            public void InitFromStream(BinaryReader _reader, byte[] _posBuff, byte[] _blob)
            {
                // The code is stored high byte first, so the bytes 0x01 0x2C give 300.
                m_ecoCode = (ushort)((_reader.ReadByte() << 8) | (_reader.ReadByte()));
                int cbRead = _reader.Read(_blob, 0, _blob.Length);
                // convert to hash
                HashCalculator._PosFromBlob(_blob, _posBuff);
                HashCalculator.GetHashFromPosition(_posBuff, m_hash);
            }
            public ushort EcoCode { get { return m_ecoCode; } }
            private class Comparator : IComparer<EcoEntry>
            {
                public Comparator() { }
                public int Compare(EcoEntry _r1, EcoEntry _r2)
                {
                    // Entries are ordered by a byte-wise comparison of their hashes; both the sort
                    // and the binary search depend on this order.
                    return HashCalculator.memcmp(_r1.m_hash, _r2.m_hash);
                }

            }
        }

    }
}
