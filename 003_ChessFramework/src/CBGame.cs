/*
 * Holds one chess game as a tag header plus its moves, and reads and writes it through a
 * DataBuffer in several record layouts (plain, "2", CBOne and "C"). Every writer emits the same
 * order: a status int, the header, the moves, then an empty sized block. A reader must use the
 * variant that matches its writer. Result and header changes go through ReportResult or the Header
 * setter, which raise OnHeaderChanged and, when the result differs, OnResultChanged with the
 * previous result.
 */
using System.Linq;
using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    /// a collection of ChessMove's with a CHeader for a ChessGame
    /// </summary>
    public class CBGame : IDataBufferSerializable, ICloneReadWritable
    {
        public CBGame()
        {
            m_moves = new CBMoves();
            m_tag_header = new CHeader();
        }

        public CBGame(CBGame aGame)
        {
            // The moves are rebuilt through the CBMoves copy constructor, but the header reference
            // is shared with aGame, so header edits on either game show in both.
            m_moves = new CBMoves(aGame.m_moves);
            m_tag_header = aGame.m_tag_header;
        }

        /// <summary>
        /// read a game from the _pDataBuf.
        /// </summary>
        public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            // The status int is consumed only to move past it so the header read starts at the
            // right offset; its value is not used.
            int nStatus = _pDataBuf.ReadInt();

            bool fRetVal = m_tag_header.ReadFromDataBuffer(_pDataBuf);
            if (fRetVal)
            {
                fRetVal = m_moves.ReadFromDataBuffer(_pDataBuf);
            }
            if (fRetVal)
            {
                // Consumes the empty sized block that WriteToDataBuffer emits after the moves.
                _pDataBuf.BeginSizedRead();
                _pDataBuf.EndSizedRead();
            }

            return fRetVal;
        }

        public bool ReadFromDataBuffer2(DataBuffer rBuf)
        {
            int nStatus = rBuf.ReadInt();

            bool fRetVal = m_tag_header.ReadFromDataBuffer(rBuf);

            if (fRetVal)
            {
                fRetVal = m_moves.ReadFromDataBuffer2(rBuf, 0);
            }

            if (fRetVal)
            {
                rBuf.BeginSizedRead();
                int iTotalBytes = rBuf.EndSizedRead();
            }

            // Runs after the read whatever fRetVal is, walking the move line from the start
            // position to build notations.
            InitPost();     // build notations during read

            return fRetVal;
        }

        public void InitPost()
        {
            InitLine(m_moves.GetStartPosition().GetPosition(), m_moves.GetLine());
        }

        public void InitLine(ChessPosition aPos, CBLine cbLine)
        {
            CBNotation aNotate = new CBNotation();

            // Checks the line's moves from aPos with a fresh CBNotation and 0 as the last
            // argument.
            cbLine.CheckMoves(aPos, aNotate, 0);
        }

        /// <summary>
        /// write the game to its data buffer
        /// </summary>
        public void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            // The status is always written as 0; each reader reads it and ignores it.
            _pDataBuf.WriteInt(0);  // status

            m_tag_header.WriteToDataBuffer(_pDataBuf);
            m_moves.WriteToDataBuffer(_pDataBuf);

            _pDataBuf.BeginSizedWrite();
            _pDataBuf.EndSizedWrite();

        }

        public void WriteToDataBuffer2(DataBuffer rBuf)
        {
            rBuf.WriteInt(0);  // status

            m_tag_header.WriteToDataBuffer(rBuf);
            m_moves.WriteToDataBuffer2(rBuf);

            rBuf.BeginSizedWrite();
            rBuf.EndSizedWrite();
        }

        private void EraseData()
        {
        }

        /// <summary>
        /// Unlike the other readers, this one returns false at the first failing part and then
        /// skips the trailing sized block; the header uses its CBOne layout while the moves use the
        /// plain one.
        /// </summary>
        public bool ReadFromCBOne(DataBuffer rBuf)
        {
            int nStatus = rBuf.ReadInt();
            if (!m_tag_header.ReadFromCBOne(rBuf))
            {
                return false;
            }

            if (!m_moves.ReadFromDataBuffer(rBuf))
            {
                return false;
            }
            rBuf.BeginSizedRead();
            int iTotalBytes = rBuf.EndSizedRead();

            return true;
        }

        public CBMoves GetMoves()
        {
            return m_moves;
        }

        public CBMoves Moves      // expose for updates
        {
            get
            {
                return m_moves;
            }
            set
            {
                m_moves = value;
            }
        }

        internal void ReportResult(GameResult _result)
        {
            // Setting the same result raises no events.
            if (m_tag_header.Result == _result)    // no change
                return;

            // The old value is kept so OnResultChanged can report what the result changed from.
            GameResult prev_result = m_tag_header.Result;

            m_tag_header.Result = _result;

            if (OnHeaderChanged != null)
                OnHeaderChanged(this);

            if (OnResultChanged != null)
                OnResultChanged(this, prev_result);
        }

        public GameResult Result
        {
            get
            {
                return m_tag_header.Result;
            }
            set
            {
                ReportResult(value);
            }
        }

        public CHeader Header
        {
            get
            {
                return m_tag_header;
            }
            set
            {
                // A null header counts as GameResult.LINE on either side, so swapping between null
                // and a LINE header raises only OnHeaderChanged.
                GameResult prev_result = m_tag_header == null ? GameResult.LINE : m_tag_header.Result;

                m_tag_header = value;

                GameResult result = m_tag_header == null ? GameResult.LINE : m_tag_header.Result;

                if (OnHeaderChanged != null)
                    OnHeaderChanged(this);

                if (result != prev_result)
                {
                    if (OnResultChanged != null)
                        OnResultChanged(this, prev_result);
                }
            }
        }

        // Notification interface to a register-er when header changes 
        public event HeaderChangedHandler OnHeaderChanged;

        public event GameResultChangedHandler OnResultChanged;

        /// <summary>
        /// Returns false when the header or the moves fail to read.
        /// </summary>
        public bool CReadFromDataBuffer(DataBuffer rBuf)
        {
            int nStatus = rBuf.ReadInt();

            bool retVal = m_tag_header.CReadFromDataBuffer(rBuf);

            // The moves read is left of &&, so it still runs when the header read failed; the
            // method returns true only if both parts read.
            retVal = m_moves.ReadFromDataBuffer(rBuf) && retVal;

            rBuf.BeginSizedRead();
            int iTotalBytes = rBuf.EndSizedRead();

            return retVal;
        }

        public void CWriteToDataBuffer(DataBuffer rBuf)
        {
            rBuf.WriteInt(0);  // status

            m_tag_header.CWriteToDataBuffer(rBuf);
            m_moves.WriteToDataBuffer(rBuf);

            rBuf.BeginSizedWrite();
            rBuf.EndSizedWrite();
        }

        public ClockParams ClockParams {
            // The header's clock parameters win; the moves' ones are used only when the header has
            // none.
            get { return m_tag_header.ClockParams != null ? m_tag_header.ClockParams : m_moves.ClockParams; }
        }

        // data
        private CBMoves m_moves;
        private CHeader m_tag_header = new CHeader();
    } // class CBGame
}
