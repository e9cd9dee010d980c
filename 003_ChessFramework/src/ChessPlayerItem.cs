/*
 * A player entry whose m_aData holds a ChessCBPlayerData, built empty, from ChessClientData, or
 * sharing another item's data. FillFromClientData replaces the data and copies status, rank with
 * its premium mark, and the client's capability flags. ApplyClientDataChange applies a status
 * change and, when one is sent, a new Elo. Serialization writes the player data and then the
 * picture inside one BeginWrite scope.
 */
using FrameWork;

namespace ChessFrameWork
{
    public class ChessPlayerItem : PlayerItem, IDataBufferSerializable
    {
        #region Variable Declarations
        public string m_sEngName { set { _sEngName = value; } }
        public string m_sReducedEngName { set { _sReducedEngName = value; } }
        private string _sEngName;
        private string _sReducedEngName;
        #endregion

        public ChessPlayerItem()
        {
            m_aData = new ChessCBPlayerData();
        }

        public ChessPlayerItem(ChessClientData pData)
            : base(pData.GetName(), pData.GetNRank())
        {
            // FillFromClientData below replaces this with a ChessCBPlayerData, which SetRank and
            // Title cast to.
            m_aData = new CBPlayerData();

            Set_Default_Values(pData.GetName(), pData.GetNId());
            FillFromClientData(pData);
        }

        public ChessPlayerItem(ChessPlayerItem _itm)
        {
            // Both items then refer to the same data object, so a change through one shows in the
            // other.
            m_aData = _itm.m_aData;
        }

        public override string Title
        {
            get
            {
                // The FIDE title is cast to short, which is why ChessCBPlayerData rejects titles
                // outside 0..32767.
                CBTitle cbt = new CBTitle((short)(m_aData as ChessCBPlayerData).m_eFIDETitle);
                return cbt.GetAllTitles();
            }
        }

        public void ApplyClientDataChange(ClientDataChange rCDC)
        {
            int nValue = m_eStatus;
            // The status is changed through the ref argument and stored whatever ApplyStatusChange
            // returns.
            bool bOK = rCDC.ApplyStatusChange(ref nValue);
            SetStatus(nValue);

            if (rCDC.IsValue1())
            {
                if (rCDC.GetNVal1() == (int)ClientDataChange.Value.ELO)
                {
                    // The rating type travels in the upper 16 bits of value 2 and the Elo in the
                    // lower 16. For example, 0x00020A28 gives type 2 and Elo 2600.
                    RatingType eType = (RatingType)(rCDC.GetNVal2() >> 16);
                    int nElo = rCDC.GetNVal2() & 0xffff;
                    EloRating elo = GetChessCBPlayerData().m_aEloRating;
                    elo.SetElo(nElo, eType);
                    GetChessCBPlayerData().m_aEloRating = elo;
                }
            }
        }

        public void FillFromClientData(ChessClientData pData)
        {
            m_aData = new ChessCBPlayerData(pData);
            SetUserId(pData.GetUserIdStr());
            SetStatus(pData.GetStatus());
            m_aConnQuality = pData.GetConnQuality();
            CPlayerRank _rank = new CPlayerRank();
            _rank.CreateFromCompressed(pData.GetNRankCompressed());
            // The premium mark is put on the rank before SetRank so the stored rank carries it.
            if (pData.GetIsPremiumAccount())
                _rank.SetIsPremium();

            SetRank(_rank);
         
            m_bCanReceivePayments = pData.CanReceivePayments();
            m_bEngineAnywhere = pData.GetEngineAllowed();
            m_bOptimalClient = pData.HasOptimalClient();
            m_bMobileClient = pData.HasMobileClient();
            m_bHasSerial = pData.HasSerial();
            m_bSuspected = pData.HasSuspected();
            m_bPremium = pData.GetIsPremiumAccount();
        }

        public ChessCBPlayerData GetChessCBPlayerData()
        {
            return (m_aData as ChessCBPlayerData);
        }

        public void SetRank(CPlayerRank r)
        {
            (m_aData as ChessCBPlayerData).SetRank(r);
            // m_eType mirrors the rank number so the base item sees the same rank as its data.
            m_eType = (short)r.m_nRank;
        }

        #region Private Functions
        private void Set_Default_Values(string _s, int _nID)  // Some default values for the constructor
        {
            SetUserId(_s);
            m_nId = _nID;
            m_eStatus = 2;

            m_bCanReceivePayments = false;
            m_bEngineAnywhere = false;
            m_bOptimalClient = false;
            m_bMobileClient = false;
            m_bHasSerial = false;
            m_bSuspected = false;
            m_bPremium = false;

            m_sEngName = "";            // full name of guest - by default none
            m_sReducedEngName = "";
        }
        #endregion
        

        #region IDataBufferSerializable
        public override void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            // The picture follows the player data in the same scope; ReadFromDataBuffer reads them
            // in this order.
            using (_pDataBuf.BeginWrite()) 
            {
                m_aData.WriteToDataBuffer(_pDataBuf);
                _pDataBuf.WriteByteArray(m_bPicture);  // picture
            }
        }

        public override bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            using (_pDataBuf.BeginRead())
            {
                // The picture is read whatever the data read gives; that result is returned.
                bool bOK = m_aData.ReadFromDataBuffer(_pDataBuf);
                m_bPicture = _pDataBuf.ReadByteArray(); // picture

                return bOK;
            }
        }
        #endregion
    };

}
