/*
 * Filters broadcast games by adding an "important only" switch to the general chess database
 * filter. Matches rejects items not marked Important when the switch is on, then passes the item's
 * header and this filter to SearchableChessDatabase.Matches. Parse and Clone build fresh instances
 * and fill the base criteria through CopyTo.
 */
using System;
using System.Collections.Generic;
using FrameWork;

namespace ChessFrameWork
{
    public class BroadCastFilter : ChessDBFilter
    {
        public bool ImportantOnly
        {
            get { return _fImportant; }
            set { _fImportant = value; }
        }
        private bool _fImportant = false;

        public static BroadCastFilter Parse(string _strFilter)
        {
            BroadCastFilter bcf = new BroadCastFilter();
            // The base parser knows nothing of ImportantOnly, so a parsed filter starts with it
            // false.
            ChessDBFilter cdbf = ChessDBFilter.Parse(_strFilter);

            cdbf.CopyTo(bcf);
            return bcf;
        }

        public bool Matches(ClientGameItem _itm)
        {
            if (ImportantOnly) 
            {
                if (!_itm.Important)
                    return false;
            }
            return SearchableChessDatabase.Matches(_itm.GetHeader(), this);
        }

        /// <summary>
        /// Reports a filter as set when only the important switch is on, even with no base
        /// criteria.
        /// </summary>
        public bool IsSet { get { return (ImportantOnly || base.IsSet); } }

        public BroadCastFilter Clone()
        {
            BroadCastFilter bcf = new BroadCastFilter();
            bcf.ImportantOnly = ImportantOnly;
            CopyTo(bcf);
            return bcf;
        }

        static readonly BroadCastFilter _bfEmpty = new BroadCastFilter();
        public static BroadCastFilter Empty { get { return _bfEmpty; } }
    }
}
