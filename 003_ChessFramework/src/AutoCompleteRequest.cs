/*
 * Builds an autocomplete query from a flag set that picks which name fields to match and a text
 * prefix, and writes it into a DataBuffer as one sized block.
 */
using FrameWork;
using System;

namespace ChessFrameWork
{
    public class AutoCompleteRequest
    {
        [Flags]
        public enum Flags
        {
            LASTNAME = 0x1,
            FIRSTNAME = 0x2,
            EVENT = 0x4,
            SITE = 0x8,
            /// <summary>
            /// PLAYER, TOURNAMENT and ANY are unions of the single-bit values, so they combine and
            /// test with bitwise operators.
            /// </summary>
            PLAYER = (LASTNAME | FIRSTNAME),
            TOURNAMENT = (EVENT | SITE),
            ANY = (LASTNAME | FIRSTNAME | EVENT | SITE)
        }

        private int _idRequest;
        private string _prefix;
        private Flags _flags;

        public AutoCompleteRequest(Flags _flags, string _strPrefix, int _idRequest )
        {
            this._idRequest = _idRequest;
            this._prefix = _strPrefix;
            this._flags = _flags;
        }

        /// <summary>
        /// The request id is not written; only the flags, as an int, and then the prefix go inside
        /// the sized block.
        /// </summary>
        public void WriteToDataBuffer( DataBuffer _bf )
        {
            _bf.BeginSizedWrite();
            _bf.WriteInt( (int)_flags );
            _bf.WriteString( _prefix );
            _bf.EndSizedWrite();
        }

    }
}
