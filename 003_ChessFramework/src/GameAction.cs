/*
 * Represents one editing command for a game descriptor: m_eType selects the command, and m_nVal
 * plus at most one payload field carry its arguments. Execute dispatches on the type to the
 * descriptor's navigation, move entry, annotation and line-editing calls. The two-argument Execute
 * wraps this with a check that the move just before the current position matches a control move,
 * run before or after the action depending on the type. ReadFromDataBuffer and WriteToDataBuffer
 * share one layout: the type as an int, m_nVal as an int, then a type-specific payload, so reading
 * must mirror writing field by field.
 */
using System;
using System.Linq;

namespace ChessFrameWork
{
    // action on gamedescriptor
    public class GameAction
    {
        public GameActionType m_eType;	// type of action
        /// <summary>
        /// Its meaning depends on the type: a move index for GOTOMOVEINDEX and SETGAMEMOVES, a
        /// MoveEnterType for SETMOVE, a game-level flag for the annotation types, and a mask passed
        /// to UnAnnotate.
        /// </summary>
        public int m_nVal;	// use it for generic purpose
        public MoveRecord m_pMoveRecord;	// move to execute, only if type is MOVE_RECORD
        public CBMoveData m_pCBMoveData;	// move + annotation data
        public GameAndDescriptor m_pGameAndDescriptor;	// new game to set, only if type is SETGAME
        public CBAnnotation m_pCBAnnotation;
        public CBMoves m_pMoves;
        public CHeader m_pHeader;

        public GameAction() { }

        public GameAction(CBMoveData rMoveData)
        {
            m_eType = GameActionType.GA_CBMOVEDATA;
            m_pCBMoveData = rMoveData;
        }

        private bool IsValidMove(CBMove _move, ChessPosition _pos)
        {
            // A valid move is accepted, and a move that fails the board check is still accepted if
            // it is a null move.
            return !_move.IsValid(_pos.GetBoard()) ? _move.IsNullMove : true;
        }

        private void Reset() { }

        /** Execute
        * @param[in,out] rGD
        * @return true if no error
        */
        public bool Execute(GameDescriptor rGD)
        {
            // Only GA_GOTOMOVEINDEX can set it to false here.
            bool bOk = true;	// ok => true, ok until false value
            switch  (m_eType)
            {
                case GameActionType.GA_NEWGAME:
                    rGD.Reset();
                    rGD.NormalInit();
                    break;
                case GameActionType.GA_GOTOMOVEINDEX:
                    rGD.GotoMoveIndex(m_nVal, true);
                    // GotoMoveIndex can stop short, for example when asked for index 40 in a
                    // 30-move game, and the action then reports failure.
                    bOk = rGD.GetMoveIndex() == m_nVal;
                    if (rGD.GetBTM()) break;
                    break;
                case GameActionType.GA_SETMOVE:
                    MoveEnterType et = (MoveEnterType)(m_nVal);
                    // A query entry becomes an overwrite of the main line when moves already
                    // follow the current one.
                    if (et == MoveEnterType.MET_QUERY)
                    {
                        if (rGD.MoveNo < rGD.Count())
                            et = MoveEnterType.MET_OVERWRITE_MAIN;	// query
                    }
                    // The record's nType byte is not passed on, because the move is rebuilt from
                    // its squares and promotion only. The returned move is not used.
                    CBMove _dummy = rGD.MakeMove(new CBMove(m_pMoveRecord.frSq, m_pMoveRecord.toSq, m_pMoveRecord.nProm, 0), et, 0);
                    break;
                case GameActionType.GA_CBMOVEDATA:
                    Execute(m_pCBMoveData, rGD);
                    break;
                case GameActionType.GA_SETGAME:
                case GameActionType.GA_SETGAME2:
                    rGD.SetGame(m_pGameAndDescriptor.Game);
                    rGD.GotoMoveIndex(m_pGameAndDescriptor.nMoveIndex, true);
                    rGD.GetGame().Header = m_pGameAndDescriptor.Game.Header;
                    break;
                case GameActionType.GA_SETANNOTATION:
                    // A nonzero value, or a position before the first move, targets the annotation
                    // held on the move list itself; otherwise the move just played is annotated.
                    if (m_nVal != 0 || rGD.MoveNo == 0)
                    {
                        rGD.GetGame().GetMoves().GetOrCreatePAnnotation(m_pCBAnnotation);
                    }
                    else
                    {
                        rGD.GetPreviousMove().GetOrCreatePAnnotation(m_pCBAnnotation);
                    }
                    // The begin/end edit pair runs after the annotation change with an unknown
                    // type, the same closing step the text-adding case uses.
                    CBAnnotation _dummy1 = rGD.BeginEditAnno();
                    rGD.EndEditAnno(AnnoType.AT_UNKNOWN);
                    break;
                case GameActionType.GA_DELETELINE:
                    short _dummy2 = rGD.DeleteLine();
                    break;
                case GameActionType.GA_PROMOTELINE:
                    short _dummy3 = rGD.PromoteLine();
                    break;
                case GameActionType.GA_DELETEPREVIOUS:
                    rGD.DeletePreviousMoves();
                    break;
                case GameActionType.GA_DELETEREMAINING:
                    rGD.DeleteRemainingMoves();
                    break;
                case GameActionType.GA_UNANNOTATE:
                    var ato = new AnnoTools(rGD);
                    ato.UnAnnotate((uint)m_nVal);
                    break;
                case GameActionType.GA_ADDANNOTEXT:
                    // Uses the same targeting rule as GA_SETANNOTATION, but fetches or creates the
                    // existing annotation and appends texts to it.
                    CBAnnotation anno = m_nVal > 0 || rGD.MoveNo == 0 ? rGD.GetGame().GetMoves().GetOrCreatePAnnotation() : rGD.GetPreviousMove().GetOrCreatePAnnotation();
                    // Post text takes precedence: pre text is appended only when the incoming
                    // annotation has no post text.
                    if (m_pCBAnnotation.HasPostText())
                    {
                        string rtxt = m_pCBAnnotation.GetPostText();
                        anno.AddPostText(rtxt);
                    }
                    else
                    {
                        if (m_pCBAnnotation.HasPreText())
                        {
                            string rtxt = m_pCBAnnotation.GetPreText();
                            anno.AddPreText(rtxt);
                        }
                    }
                    rGD.BeginEditAnno();
                    rGD.EndEditAnno(AnnoType.AT_UNKNOWN);
                    break;
                case GameActionType.GA_SETGAMEMOVES:
                    if (m_pMoves != null)
                    {
                        // After the move list is replaced, SetInit brings the descriptor back in
                        // step before it navigates to m_nVal. A null list leaves the game
                        // unchanged.
                        rGD.GetGame().Moves = m_pMoves;
                        rGD.SetInit(); // synch
                        rGD.GotoMoveIndex(m_nVal, true);
                    }
                    break;
                case GameActionType.GA_SETGAMEHEADER:
                    if (m_pHeader != null)
                    {
                        rGD.GetGame().Header = m_pHeader;
                    }
                    break;
                case GameActionType.GA_WEBORIGIN:
                case GameActionType.GA_SYNC:
                default:
                    break;
            }
            return bOk;
        }

        /** Execute 2 steps. Check move number before executing the action
        * @param[in,out] rGD
        * @param[in] the control move
        * @result true if no error
        */
        public bool Execute(GameDescriptor rGD, MoveRecord rControlMove)
        {
            bool bOk = true;
            // Types that work at the current position check the control move before acting; if
            // this check fails, the action is skipped.
            if (NeedPriorCheck())
            {
                bOk = CheckControlMove(rGD, rControlMove);
            }
            if (bOk)
            {
                bOk = Execute(rGD);
                // Types that navigate or delete check afterwards, because they change the current
                // position.
                if (bOk && NeedPostCheck())
                {
                    bOk = CheckControlMove(rGD, rControlMove);
                }
            }
            return bOk;
        }

        /** actions from / to DataBuffer */
        public bool ReadFromDataBuffer(FrameWork.DataBuffer rBuf)
        {
            Reset();
            bool bHasData = true;
            // Every action starts with its type and value; the switch below reads only the payload
            // that WriteToDataBuffer writes for the same type.
            m_eType = (GameActionType)rBuf.ReadInt();
            m_nVal = rBuf.ReadInt();
            switch  (m_eType)
            {
                case GameActionType.GA_SETMOVE:
                    {
                        m_pMoveRecord = new MoveRecord();
                        // The four bytes come in order: from square, to square, move type,
                        // promotion.
                        byte[] aby = new byte[4];
                        rBuf.ReadData(aby, 4);
                        m_pMoveRecord.frSq = aby[0];
                        m_pMoveRecord.toSq = aby[1];
                        m_pMoveRecord.nType = aby[2];
                        m_pMoveRecord.nProm = aby[3];
                        break;
                    }
                case GameActionType.GA_CBMOVEDATA:
                    {
                        m_pCBMoveData = new CBMoveData();
                        bool _dummy = m_pCBMoveData.ReadFromDataBuffer(rBuf);
                        break;
                    }
                case GameActionType.GA_SETGAME:
                    {
                        m_pGameAndDescriptor = new GameAndDescriptor();
                        m_pGameAndDescriptor.ReadFromDataBuffer(rBuf);
                        break;
                    }
                case GameActionType.GA_SETANNOTATION:
                case GameActionType.GA_ADDANNOTEXT:
                    {
                        m_pCBAnnotation = new CBAnnotation();
                        // An unsigned 16-bit length precedes the annotation body and is passed to
                        // its reader.
                        ushort annoLen = rBuf.ReadUShort();
                        bool _dummy1 = m_pCBAnnotation.ReadFromDataBuffer(annoLen, rBuf);
                        break;
                    }
                case GameActionType.GA_SETGAME2:
                    {
                        m_pGameAndDescriptor = new GameAndDescriptor();
                        // Only this case can make the method return false, when the game payload
                        // reports no data.
                        bHasData = m_pGameAndDescriptor.ReadFromDataBuffer2(rBuf);
                        break;
                    }
                case GameActionType.GA_SETGAMEMOVES:
                    {
                        if (m_pMoves == null) m_pMoves = new CBMoves();
                        // The int read first is passed to the move list reader; WriteToDataBuffer
                        // always stores 0 there to mark a full list.
                        m_pMoves.ReadFromDataBuffer2(rBuf, rBuf.ReadInt());
                        break;
                    }
                case GameActionType.GA_SETGAMEHEADER:
                    {
                        if (m_pHeader == null) m_pHeader = new CHeader();
                        bool _dummy = m_pHeader.ReadFromDataBuffer(rBuf);
                        break;
                    }
                case GameActionType.GA_GOTOMOVEINDEX:
                case GameActionType.GA_WEBORIGIN:
                case GameActionType.GA_SYNC:
                default:
                    break;
            }
            return bHasData;
        }

        public void WriteToDataBuffer(FrameWork.DataBuffer rBuf)
        {
            rBuf.WriteInt((int)m_eType);
            rBuf.WriteInt(m_nVal);

            switch (m_eType)
            {
                case GameActionType.GA_SETMOVE:
                    byte[] aby = new byte[4];
                    aby[0] = m_pMoveRecord.frSq;
                    aby[1] = m_pMoveRecord.toSq;
                    aby[2] = m_pMoveRecord.nType;
                    aby[3] = m_pMoveRecord.nProm;
                    rBuf.WriteData(aby, 4);
                    break;
                case GameActionType.GA_CBMOVEDATA:
                    m_pCBMoveData.WriteToDataBuffer(rBuf);
                    break;
                case GameActionType.GA_SETGAME:
                    m_pGameAndDescriptor.WriteToDataBuffer(rBuf);
                    break;
                case GameActionType.GA_SETANNOTATION:
                case GameActionType.GA_ADDANNOTEXT:
                    m_pCBAnnotation.WriteToDataBuffer(rBuf);
                    break;
                case GameActionType.GA_SETGAME2:
                    m_pGameAndDescriptor.WriteToDataBuffer2(rBuf);
                    break;
                case GameActionType.GA_SETGAMEMOVES:
                    rBuf.WriteInt(0); // is full list
                    m_pMoves.WriteToDataBuffer2(rBuf);
                    break;
                case GameActionType.GA_SETGAMEHEADER:
                    m_pHeader.WriteToDataBuffer(rBuf);
                    break;
                default:
                    break;
            }
        }

        private bool NeedPriorCheck()
        {
            // These types add moves or annotations at the current position, or promote or cut the
            // line from it.
            if (m_eType == GameActionType.GA_SETMOVE ||
               m_eType == GameActionType.GA_CBMOVEDATA ||
               m_eType == GameActionType.GA_SETANNOTATION ||
               m_eType == GameActionType.GA_ADDANNOTEXT ||
               m_eType == GameActionType.GA_PROMOTELINE ||
               m_eType == GameActionType.GA_DELETEREMAINING) // for promote also
            {
                return true;
            }
            return false;
        }

        private bool NeedPostCheck()
        {
            if (m_eType == GameActionType.GA_GOTOMOVEINDEX ||
                m_eType == GameActionType.GA_DELETEPREVIOUS ||
                m_eType == GameActionType.GA_DELETELINE)
            {
                return true;
            }
            return false;
        }

        private bool CheckControlMove(GameDescriptor _gd, MoveRecord _controlMove)
        {
            // At the start of the game there is no previous move, so the check passes; otherwise
            // only the squares of the previous move are compared.
            return _gd.MoveNo != 0 ? new MoveRecord(_gd.GetPreviousMove()).SquareEqual(_controlMove) : true;
        }

        private void Execute(CBMoveData _moveData, GameDescriptor _gd)
        {
            var cBMove = _moveData.GetMove();
            // see if should use move enter
            var position = _gd.GetPosition();
            // An invalid move that is not a null move is dropped without notice, and the caller's
            // result stays true.
            if (this.IsValidMove(cBMove, position))
            {
                var move = _gd.MakeMove(cBMove, MoveEnterType.MET_OVERWRITE_MAIN, 0);
                // use duration
                _moveData.FillAnnotation(move);
                var dummy1 = _gd.BeginEditAnno();
                _gd.EndEditAnno(AnnoType.AT_TIME);
            }
        }
        // debug tool
        public override string ToString()
        {
            // Types with no case below return only this prefix.
            string res = "GameAction:";
            switch (m_eType)
            {
                case GameActionType.GA_CBMOVEDATA:
                    res += "move+annotation";
                    break;
                case GameActionType.GA_GOTOMOVEINDEX:
                    res += "GotoMoveIndex" + m_nVal.ToString();
                    break;
                case GameActionType.GA_SETMOVE:
                    res += "SetMove";
                    break;
                case GameActionType.GA_SETGAME:
                case GameActionType.GA_SETGAME2:
                    res += "SetGame";
                    break;
                case GameActionType.GA_SETANNOTATION:
                    res += "Set annotation" + m_pCBAnnotation.ToString();
                    break;
                case GameActionType.GA_UNANNOTATE:
                    res += "UnAnnotate";
                    break;
                case GameActionType.GA_PROMOTELINE:
                    res += "Promote line";
                    break;
                case GameActionType.GA_ADDANNOTEXT:
                    res += "Add annotation with texts";
                    break;
                case GameActionType.GA_SETGAMEMOVES:
                    res += "Set Moves";
                    break;
                case GameActionType.GA_SETGAMEHEADER:
                    res += "Set Header";
                    break;
            }
            return res;
        }
    }
}
