/*
 * Holds a chess player's full profile on top of CBPlayerData: second password, FIDE title, Elo
 * ratings and evaluation results. Constructors build it from defaults, from another player item's
 * data, from a socket message or from ChessClientData. FillPlayerItem hands it to a
 * ChessPlayerItem. WriteToDataBuffer and ReadFromDataBuffer use one fixed field order, so a change
 * to either needs the same change in the other.
 */
using FrameWork;

namespace ChessFrameWork
{
    public class ChessCBPlayerData : CBPlayerData
    {
        public string m_sPassword2 = "";
        public int m_eFIDETitle = 0;
        public EloRating m_aEloRating = new EloRating();
        public EvaluationResults m_aEvaluationResults = new EvaluationResults();

        /// <summary>
        /// Default constructor
        /// </summary>
        public ChessCBPlayerData ()
        {
            m_sPassword2 = "";
            m_aEloRating = new EloRating();
            m_aEvaluationResults = new EvaluationResults();
            m_eFIDETitle = 0;
            m_nRating = 0;
            Gender = PlayerGender.PG_UNKNOWN;
            m_eType = 0;
            m_eStatus = 0;
            m_aRank = new CPlayerRank (PlayerRankType.PAWN);
            m_aBirthday = new CBDate (0);
            GUID = CBGuid.SCreateFromHardware ();
            // Runs after the other fields are set, so the rank range starts at PAWN..KING.
            Set_Default_values ();
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public ChessCBPlayerData (ChessPlayerItem pPlayerItem)
        {
            m_sPassword2 = "";
            m_aEloRating = new EloRating();
            m_aEvaluationResults = new EvaluationResults();
            m_aBirthday = new CBDate ();
            // The item's data must be a ChessCBPlayerData; otherwise pData is null and the next
            // line throws a NullReferenceException.
            ChessCBPlayerData pData = pPlayerItem.m_aData as ChessCBPlayerData;
            m_sUserId = pData.m_sUserId;
            m_eType = pData.m_eType;
            m_nRating = pData.m_nRating;
            Gender = pData.Gender;
            m_eFIDETitle = pData.m_eFIDETitle;
            m_aRank = pData.m_aRank;
            GeoCoords = pData.GeoCoords;
            m_sFirstName = pData.m_sFirstName;
            m_sLastName = pData.m_sLastName;
            m_sEmail = pData.m_sEmail;
            m_sURL = pData.m_sURL;
            m_sPassword = pData.m_sPassword;
            m_sPassword2 = pData.m_sPassword2;
            m_sPasswordHint = pData.m_sPasswordHint;
            m_aBirthday = pData.m_aBirthday;
            m_sFreeText = pData.m_sFreeText;
            GUID = pData.GUID;
            MinimumRank = pData.MinimumRank;
            MaximumRank = pData.MaximumRank;
            m_aConnQuality = pData.m_aConnQuality;
            m_aEloRating = pData.m_aEloRating;
            m_aEvaluationResults = pData.m_aEvaluationResults;
        }

        /// <summary>
        /// Create functions
        /// </summary>

        public ChessCBPlayerData(CSocketsMessage aMsg)
        {
            DataBuffer pBuf = aMsg.GetPDataBuf();
            // Moves the read position back to the buffer's start, so the fields come in from the
            // first one in ReadFromDataBuffer's order.
            pBuf.Rewind();
            ReadFromDataBuffer(pBuf);
        }

        /// <summary>
        /// Create from client data
        /// </summary>
        /// <param name="pChessClientData"></param>
        public ChessCBPlayerData(ChessClientData pChessClientData)
        {
            m_sPassword2 = "";
            m_aEloRating = new EloRating();
            m_aEvaluationResults = new EvaluationResults();
            m_aBirthday = new CBDate(0);
            m_sUserId = pChessClientData.GetUserIdStr();
            Gender = pChessClientData.GetGender();
            m_nRating = pChessClientData.GetRating();
            m_eFIDETitle = pChessClientData.GetFIDETitle();
            GeoCoords = pChessClientData.GetGeoCoordinates();
            m_aEloRating = pChessClientData.GetEloRating();
            m_aConnQuality = pChessClientData.GetConnQuality();
            Set_Default_values();
            CPlayerRank pRank = new CPlayerRank();
            // The client data carries the rank as one compressed int, which is decoded here.
            pRank.CreateFromCompressed(pChessClientData.GetNRankCompressed());
            SetRank(pRank);
        }



        #region put raw data in pDadaItem
        /// <summary>
        /// The item keeps this object itself as its data and takes its rank and user id from it.
        /// </summary>
        public void FillPlayerItem(ChessPlayerItem aPlayerItem)
        {
            aPlayerItem.m_aData = this;
            aPlayerItem.SetRank(GetRank());
            aPlayerItem.SetUserId(this.UID);
        }

        #endregion



        #region IDataBufferSerializable

        public override void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            _pDataBuf.WriteString(m_sUserId);        // user id
            _pDataBuf.WriteString(m_sPassword);      // password
            _pDataBuf.WriteString(m_sPasswordHint);  // password hint
            _pDataBuf.WriteString(m_sEmail);         // email
            _pDataBuf.WriteString(m_sURL);           // http://
            _pDataBuf.WriteInt((int)m_eType);        // type
            _pDataBuf.WriteString(m_sFirstName);     // first name
            _pDataBuf.WriteString(m_sLastName);      // sur name
            _pDataBuf.WriteInt((int)m_eGender);      // gender
            _pDataBuf.WriteInt(m_nRating);           // rating
            // The rank goes out in its compressed form, and ReadFromDataBuffer decodes it with
            // CreateFromCompressed.
            _pDataBuf.WriteInt(m_aRank.GetNCompressed()); // chessplayerrank
            _pDataBuf.WriteInt(m_eFIDETitle);        // fide title
            GeoCoords.WriteToDataBuffer(_pDataBuf);  // coordinates
            _pDataBuf.WriteCBDate(m_aBirthday);      // bday
            _pDataBuf.WriteString(m_sFreeText);      // free text
            GUID.WriteToDataBuffer(_pDataBuf);       // guid
            _pDataBuf.WriteInt(MinimumRank);
            _pDataBuf.WriteInt(MaximumRank);
            m_aEloRating.WriteToDataBuffer(_pDataBuf);
            _pDataBuf.WriteShort(m_aConnQuality.m_nVal);
            m_aEvaluationResults.WriteToDataBuffer(_pDataBuf);
            // Writes an empty sized block to close the record; ReadFromDataBuffer consumes it with
            // BeginSizedRead and EndSizedRead.
            _pDataBuf.BeginSizedWrite();
            _pDataBuf.EndSizedWrite();
        }

        /// <summary>
        /// Reads fields in the write order and stops with false on a failed string, GUID,
        /// coordinate, Elo or evaluation read, or on a value out of range. Fields read before the
        /// failure keep their new values.
        /// </summary>
        public override bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            if (!_pDataBuf.ReadString(ref m_sUserId, 40)) // username
                return false;
            // The user id must be 2 to 59 characters long, so a one-letter id such as "a" is
            // rejected.
            if (m_sUserId.Length < 2 || m_sUserId.Length >= 60)
                return false;
            if (!_pDataBuf.ReadString(ref m_sPassword, 30))  // password
                return false;
            if (!_pDataBuf.ReadString(ref m_sPasswordHint, 250)) // password hint
                return false;
            if (!_pDataBuf.ReadString(ref m_sEmail, 60)) // email
                return false;
            if (!_pDataBuf.ReadString(ref m_sURL, 80)) // url
                return false;
            m_eType = _pDataBuf.ReadInt(); // type
            if (!_pDataBuf.ReadString(ref m_sFirstName, 32)) // first name
                return false;
            if (!_pDataBuf.ReadString(ref m_sLastName, 32)) // last name
                return false;
            int nGender = _pDataBuf.ReadInt(); // gender
            // Only the upper bound is checked here, so any value up to PG_CENTAUR is accepted.
            if (nGender > (int)PlayerGender.PG_CENTAUR)
                return false;
            m_eGender = (PlayerGender)nGender;

            m_nRating = _pDataBuf.ReadInt();    // rating
            int nrank = _pDataBuf.ReadInt(); // rank
            m_aRank.CreateFromCompressed(nrank);
            // A rank number of NUM or higher is outside the enum and rejects the record.
            if (m_aRank.m_nRank >= (int)PlayerRankType.NUM)
                return false;
            m_eFIDETitle = _pDataBuf.ReadInt();    // fide title
            // The title must fit 0..32767, because ChessPlayerItem.Title casts it to short.
            if (m_eFIDETitle > short.MaxValue || m_eFIDETitle < 0)
                return false;
            if (!GeoCoords.ReadFromDataBuffer(_pDataBuf)) // coordinates
                return false;
            m_aBirthday = _pDataBuf.ReadCBDate(); // bday

            bool bOK = _pDataBuf.ReadString(ref m_sFreeText, 400); // free text
            if (!GUID.ReadFromDataBuffer(_pDataBuf)) // guid
                return false;

            MinimumRank = _pDataBuf.ReadInt();
            MaximumRank = _pDataBuf.ReadInt();

            if (!this.m_aEloRating.ReadFromDataBuffer(_pDataBuf))
                return false;
            this.m_aConnQuality = new ConnectionQuality(_pDataBuf.ReadShort());
            if (!this.m_aEvaluationResults.ReadFromDataBuffer(_pDataBuf))
                return false;
            _pDataBuf.BeginSizedRead();
            // Consumes the sized block that WriteToDataBuffer closes with; the returned size is
            // not used.
            int nNReserve = _pDataBuf.EndSizedRead();

            return true;
        }

        #endregion

        #region Private Functions
        private void Set_Default_values()
        {
            // The default allowed rank range is PAWN through KING.
            MinimumRank = (int)PlayerRankType.PAWN;
            MaximumRank = (int)PlayerRankType.KING;
        }
        #endregion

        #region Properties


        public void SetRank(CPlayerRank rRank)
        {
            m_aRank = rRank;
        }

        public CPlayerRank GetRank()
        {
            return m_aRank;
        }

        private int _MinimumRank;   // for dialog usage 
        public int MinimumRank { get { return _MinimumRank; } set { _MinimumRank = value; } }

        private int _MaximumRank;
        public int MaximumRank { get { return _MaximumRank; } set { _MaximumRank = value; } }

        /// <summary>
        /// Treats 0 as an unset bound and fills only the bound that is 0. For example, Min 0 and
        /// Max 5 become Min PAWN and Max 5.
        /// </summary>
        public void UnGuest()
        {
            if (MaximumRank == 0)
                MaximumRank = (int)PlayerRankType.KING;
            if (MinimumRank == 0)
                MinimumRank = (int)PlayerRankType.PAWN;
        }
        #endregion
    }
}
