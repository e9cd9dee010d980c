/*
 * Maps a zero-based position in the full list of games, ordered by the configured default sort, to
 * that game's item Id. It reads Ids from the items table in windows of up to 1000 rows and caches
 * them in a SparseArray, where -1 marks a slot not yet fetched. The count, the cache and the check
 * for contiguous Ids are built lazily on first use. A change event on the games or items table
 * discards all of them, and OnDelete discards the count and cache. Only the count and the lowest
 * Id are written to a DataBuffer and read back from it, in that order.
 */
using FrameWork;
using SQLite;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using MelraVia.Schema;

namespace MelraVia
{
    public class CB1FullIndexSubset : IIndexSubset, IDisposable, IDataBufferSerializable
    {
        /// <summary>
        /// Cached Ids by position. It stays null until the indexer first needs it, is sized to the
        /// count, and holds -1 for positions not yet fetched.
        /// </summary>
        private SparseArray<int> m_lstIndx;

        private readonly SQLiteConnectionWithLock m_cnn;
        private readonly CB1Config m_cfg;
        private readonly CB1Database m_db;

        /// <summary>
        /// Number of games, or -1 when not yet counted.
        /// </summary>
        private int m_cnt = -1;
        /// <summary>
        /// Lowest Id, or -1 until read. It is not reset by table changes and is restored from a
        /// DataBuffer.
        /// </summary>
        private int m_idMin = -1;
        /// <summary>
        /// True when position p maps to Id m_idMin + p. It is meaningful only once m_noDelChecked
        /// is set.
        /// </summary>
        private bool m_noDelOptimization = false;
        private bool m_noDelChecked = false;

        /// <summary>
        /// Cache chunks closer together than this many positions are merged, and each new chunk
        /// reserves START_CHUNK slots.
        /// </summary>
        private const int MIN_GAP = 100;
        private const int START_CHUNK = 1000;
        private const int PREFETCH_FORWARD = 900;
        /// <summary>
        /// A fetch starts this many positions before the requested one and reads PREFETCH rows in
        /// total, so nearby lookups in either direction hit the cache.
        /// </summary>
        private const int PREFETCH_BACKWARD = 100;
        private const int PREFETCH = 1000;

        public CB1FullIndexSubset(CB1Database _db)
        {
            m_db = _db;
            m_cnn = _db.Connection;
            m_cfg = _db.Config;

            // The database's event holds a reference to this handler, so Dispose must unsubscribe
            // it.
            m_db.TableChanged += DbOnTableChanged;
        }

        private void DbOnTableChanged(object sender, NotifyTableChangedEventArgs e)
        {
            // Changes to either table can alter the count or the order, so the cached values are
            // dropped and rebuilt on the next access.
            if (e.Table.TableName == "games" || e.Table.TableName == "items")
            {
                m_cnt = -1;
                m_lstIndx = null;
                m_noDelOptimization = false;
                m_noDelChecked = false;
            }
        }

        public int Count
        {
            get
            {
                // Counted lazily from the games table and kept until a table change or OnDelete
                // clears it.
                if(m_cnt < 0)
                {
                    m_cnt = m_cnn.Table<DBGame>().Count();
                }
                return m_cnt;
            }
        }

        /// <summary>
        /// Returns the Id at a position. A position for which the query returns no row yields -1,
        /// the cache's empty value.
        /// </summary>
        public int this[int _inx]
        {
            get
            {
                if (m_cnt < 0)
                {
                    m_cnt = m_cnn.Table<DBGame>().Count();
                }

                if(m_cfg.MinMaxFullSubsetOptimization)
                {
                    if(!m_noDelChecked)
                    {
                        if(m_cfg.DefaultSort == CB1Config.DefaultSortCol.ID_ASC)
                        {
                            if(m_idMin < 0)
                            {
                                m_idMin = m_db.MinId; 
                            }
                            int ma = m_db.MaxId;
                            // The Ids have no holes when max - min equals count - 1. For example,
                            // with min 5, max 104 and 100 games, 99 equals 99, so position 10 maps
                            // to Id 15 without a query.
                            m_noDelOptimization = (ma - m_idMin == m_cnt - 1);
                        }
                        else
                        {
                            m_noDelOptimization = false;
                        }
                        // The check runs once, until a table change clears this flag.
                        m_noDelChecked = true;
                    }
                    if(m_noDelOptimization)
                    {
                        return m_idMin + _inx;
                    }
                }

                if(m_lstIndx == null)
                {
                    m_lstIndx = new SparseArray<int>(m_cnt, -1, MIN_GAP, START_CHUNK);
                }

                int idVal = m_lstIndx[_inx];
                if(idVal >= 0)
                {
                    return idVal;
                }

                // Only items of game type are listed, in the configured sort order.
                var qItms = m_cnn.Table<DBItem>().Where(_it => _it.Type == DBItemType.GAME);
                qItms = Sort(qItms, m_cfg.DefaultSort);
                int startchunkInx = _inx;

                if(_inx > 0)
                {
                    bool bReplaced = false;
                    // When a cached chunk lies before the position, the query resumes after its
                    // last Id instead of skipping from the start; Id > last Id matches the sort
                    // order only when sorting by ascending Id.
                    if(m_lstIndx.UpperBound > 0 && m_cfg.DefaultSort == CB1Config.DefaultSortCol.ID_ASC)
                    {
                        // GetUpperBound returns the end of the chunk before the position, or the
                        // position itself inside a chunk; the index before it is an anchor
                        // only when cached, not -1 gap padding.
                        int inx = m_lstIndx.GetUpperBound(_inx) - 1;
                        if (inx > 0 && m_lstIndx[inx] >= 0)
                        {
                            int idLast = m_lstIndx[inx];
                            // With positions 0..999 cached and position 1500 requested, inx is 999
                            // and step is 1500 - 999 - 1 - 100 = 400, so positions 1400..2399 are
                            // filled. A request within 100 positions of the anchor gets step 0 and
                            // starts right after it.
                            int step = _inx- inx - 1 - PREFETCH_BACKWARD;
                            step = Math.Max(0, step);
                            startchunkInx = inx + step + 1;
                            qItms = qItms.Where(_itm => _itm.Id > idLast).Skip(step);
                            bReplaced = true;
                        }
                    }
                    if(!bReplaced)
                    {
                        // Without an anchor the query skips from the beginning. For example,
                        // position 500 skips 400 rows and fills positions 400..1399.
                        startchunkInx = Math.Max(0, _inx - PREFETCH_BACKWARD);
                        qItms = qItms.Skip(startchunkInx);
                    }
                }
                qItms = qItms.Take(PREFETCH);

                // ToList runs the query once. The Ids fill consecutive positions from the chunk
                // start, and the position is then read back from the cache.
                IEnumerable<int> enuIds = qItms.ToList().Select(_itm=> _itm.Id);
                m_lstIndx.InsertRange(startchunkInx, enuIds);
                
                return m_lstIndx[_inx];
            }
        }

        /// <summary>
        /// Any other sort value leaves the query in the table's natural order.
        /// </summary>
        private static TableQuery<DBItem> Sort(TableQuery<DBItem> _qItms, CB1Config.DefaultSortCol _defaultSort)
        {
            switch (_defaultSort)
            {
                case CB1Config.DefaultSortCol.ID_ASC:
                    return _qItms.OrderBy(_itm => _itm.Id);
                case CB1Config.DefaultSortCol.LAST_USE_DESC:
                    return _qItms.OrderByDescending(_itm => _itm.LastUsage);
                default:
                    return _qItms;
            }
        }

        /// <summary>
        /// The deleted positions are not used, and the contiguity flags are kept. Nothing is reset
        /// unless the cache exists and the count is known.
        /// </summary>
        public void OnDelete(IEnumerable<int> _enuInx)
        {
            if(m_lstIndx != null && m_cnt >=0)
            {
                m_lstIndx = null;
                m_cnt = -1;
            }
        }

        public void Dispose()
        {
            m_db.TableChanged -= DbOnTableChanged;
        }

        /// <summary>
        /// Reads the values in the order WriteToDataBuffer writes them. The Id cache is not stored
        /// and is refetched on demand.
        /// </summary>
        public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            m_cnt = _pDataBuf.ReadInt();
            m_idMin = _pDataBuf.ReadInt();
            return true;
        }

        public void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            _pDataBuf.WriteInt(m_cnt);
            _pDataBuf.WriteInt(m_idMin);
        }
    }
}
