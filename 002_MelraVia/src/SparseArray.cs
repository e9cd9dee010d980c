/*
 * Stores a long logical array as sorted, non-overlapping chunks of contiguous elements and returns
 * a default value for any index outside them. A write inside a chunk overwrites in place. A write
 * elsewhere starts a new chunk of up to the start-chunk size, padded with the default. The new
 * chunk is merged with a neighbour when the gap between them is under the minimum gap. Lookups
 * binary-search the chunk list with a comparer that treats an index inside a chunk as equal to
 * that chunk.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MelraVia
{
    public class SparseArray<TElement>
    {
        private struct SparseItem
        {
            public int Index { get; set; }
            public List<TElement> Data { get; set; }
            public int LastIndex
            {
                get
                {
                    return Index + Data.Count - 1;
                }
            }

            public int EndIndex
            {
                get
                {
                    return Index + Data.Count;
                }
            }

            public int Count
            {
                get
                {
                    return Data.Count;
                }
            }
        }

        /// <summary>
        /// The search key is a one-element chunk at the index, and either argument may be the key.
        /// Equality means the key's index lies inside the other chunk, which holds only while
        /// chunks do not overlap.
        /// </summary>
        private struct CmpItems :  IComparer<SparseItem>
        {
            public int Compare(SparseItem x, SparseItem y)
            {
                int res = (x.Index - y.Index);
                    
                if(res == 0)
                {
                    return res;
                }

                if(res > 0 && x.Index + x.Count <= y.Index + y.Count)
                {
                    return 0;
                }
                if (res < 0 && y.Index + y.Count <= x.Index + x.Count)
                {
                    return 0;
                }
                return res;
            }
        }
        /// <summary>
        /// Returned for missing indices, and used to pad new chunks and fill merged gaps.
        /// </summary>
        private readonly TElement m_default;
        private readonly List<SparseItem> m_lstData = new List<SparseItem>();
        /// <summary>
        /// One-element list that gives the search key a Count of 1.
        /// </summary>
        private readonly List<TElement> m_dataDummy = new List<TElement>(new TElement[1]);
        private readonly int m_totalCount;

        private int m_iMinGap = 1;

        public int m_iStartChunk = 100;

        public SparseArray(int _total, TElement _default, int _minGap, int _iStartChunk)
        {
            m_totalCount = _total;
            m_default = _default;
            m_iMinGap = _minGap;
            m_iStartChunk = _iStartChunk;
        }

        public SparseArray(int _total)
            : this(_total, default(TElement), 1, 1)
        {
        }

        public SparseArray(int _total, TElement _default)
            : this(_total, _default, 1, 1)
        {
        }

        /// <summary>
        /// Also true for padding slots that hold the default, since they sit inside a chunk.
        /// </summary>
        public bool HasIndex(int inx)
        {
            TElement tmp = m_default;
            return TryGetAt(inx, out tmp);
        }

        private bool TryGetAt(int inx, out TElement val)
        {
            val = m_default;
            SparseItem srch = new SparseItem { Index = inx, Data = m_dataDummy };
            int inxItem = m_lstData.BinarySearch(srch, new CmpItems());
            if(inxItem >= m_lstData.Count || inxItem < 0)
            {
                return false;
            }
            SparseItem item = m_lstData[inxItem];
            val = item.Data[inx - item.Index];
            return true;
        }

        public TElement this[int inx]
        {
            get
            {
                TElement tmp;
                TryGetAt(inx, out tmp);
                return tmp;
            }
            set
            {
                SetAt(inx, value);
            }
        }

        public void InsertRange(int _inxStart, IEnumerable<TElement> _data)
        {
            foreach(TElement el in _data)
            {
                SetAt(_inxStart++, el);
            }
        }

        /// <summary>
        /// The logical length given at construction. When it is positive, writes must stay below
        /// it, because a write at or past it makes the new chunk size zero or less and
        /// Enumerable.Repeat throws.
        /// </summary>
        public int Count { get { return m_totalCount; } }

        /// <summary>
        /// One past the last stored index, or 0 when empty.
        /// </summary>
        public int UpperBound
        {
            get
            {
                if(m_lstData.Any())
                {
                    return m_lstData.Last().EndIndex;
                }
                return 0;
            }
        }

        public int LowerBound
        {
            get
            {
                if (m_lstData.Any())
                {
                    return m_lstData.First().Index;
                }
                return 0;
            }
        }

        public int ChunksCount
        {
            get
            {
                return m_lstData.Count;
            }
        }

        private void SetAt(int _inx, TElement _value)
        {
            SparseItem srch = new SparseItem { Index = _inx, Data = m_dataDummy };
            int inxItem = m_lstData.BinarySearch(srch, new CmpItems());

            if(inxItem >= 0)
            {
                SparseItem item = m_lstData[inxItem];
                item.Data[_inx - item.Index] = _value;
                return;
            }

            inxItem = ~inxItem;

            // For example, with chunks 0..999 and 1500.. and a start chunk of 1000, writing 1200
            // reserves min(1000, 1500 - 1200) = 300 slots, 1200..1499. The zero gap then merges it
            // with the chunk at 1500.
            int nextIndx = m_totalCount>0 ? m_totalCount : Int32.MaxValue;
            if(inxItem < m_lstData.Count)
            {
                srch = m_lstData[inxItem];
                nextIndx = srch.Index;
            }

            int cnt = Math.Min(m_iStartChunk, nextIndx - _inx);

            srch = new SparseItem { Index = _inx, Data = new List<TElement>(Enumerable.Repeat(_value,1).Concat(Enumerable.Repeat(m_default,cnt - 1)))};
            SparseItem itmNew = srch;
            m_lstData.Insert(inxItem, itmNew);

            // merge with previous if connects... and eliminate it from list

            if (inxItem > 0)
            {
                // SparseItem is a struct, but its Data list is shared with the copy stored in
                // m_lstData, so appending here changes the stored chunk.
                SparseItem itm = m_lstData[inxItem - 1];

                // gap counts the missing slots between the chunks. A gap below the minimum is
                // filled with the default so the two chunks become one.
                int gap = itmNew.Index - itm.LastIndex - 1;
                if (gap < m_iMinGap)
                {
                    itm.Data.AddRange(Enumerable.Repeat(m_default, gap)); 
                    itm.Data.AddRange(itmNew.Data);
                    m_lstData.RemoveAt(inxItem);
                    // inxItem now points at the merged chunk, so the check against the next chunk
                    // below uses it.
                    --inxItem;
                    itmNew = itm;
                }
            }
            if (inxItem < m_lstData.Count - 1)
            {
                SparseItem itm = m_lstData[inxItem + 1];

                int gap = itm.Index - itmNew.LastIndex - 1;
                if (gap < m_iMinGap)
                {
                    itmNew.Data.AddRange(Enumerable.Repeat(m_default, gap));
                    itmNew.Data.AddRange(itm.Data);
                    m_lstData.RemoveAt(inxItem + 1);
                }
            }
        }

        /// <summary>
        /// Otherwise returns one past the last index of the nearest chunk before the index, or 0
        /// when none precedes it. For example, chunks 0..999 and a query at 1500 give 1000.
        /// </summary>
        public int GetUpperBound(int _inx)
        {
            SparseItem srch = new SparseItem { Index = _inx, Data = m_dataDummy };
            int inxItem = m_lstData.BinarySearch(srch, new CmpItems());
            // A direct hit on any chunk returns the index itself.
            if(inxItem >= 0)
            {
                return _inx;
            }
            inxItem = ~inxItem;
            --inxItem;
            if (inxItem < 0)
                return 0;
            srch = m_lstData[inxItem];
            return srch.EndIndex;
        }
    }
}
