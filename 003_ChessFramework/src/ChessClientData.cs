/*
 * Extends ClientData with rating, FIDE title, status, geo coordinates, flags and an Elo rating.
 * These are read and written in one order after the base fields, with the Elo inside a sized
 * block. Flag bits 1, 2 and 4 answer payments, engine use and premium.
 */
using FrameWork;

namespace ChessFrameWork
{

    public class ChessClientData : ClientData
    {
        #region Variable Declarations
        public PlayerGender m_eGender;
        public int m_iRating { get; set; }
        public int m_eFIDETitle { get; set; }
        public short m_sFlags { get; set; }
        public short m_nReserved { set;  private get; }
        public GeoCoordinates m_aGeoCoords { get; set; }
        public EloRating m_aEloRating { get; set; }
        #endregion
        public ChessClientData()
        {
            m_aGeoCoords = new GeoCoordinates();
            m_aEloRating = new EloRating();
        }
        public override bool ReadFromDataBuffer(DataBuffer rBuf)
        {
            if (!base.ReadFromDataBuffer(rBuf))
                return false;

            m_iRating = rBuf.ReadInt();
            m_eFIDETitle = rBuf.ReadInt();
            // m_eStatus belongs to the base class but is carried in this part of the record.
            m_eStatus = rBuf.ReadInt();
            // A failed geo coordinate or Elo read makes the method return false.
            bool bOK = m_aGeoCoords.ReadFromDataBuffer(rBuf);
            m_sFlags = rBuf.ReadShort();
            // The reserved short is read and kept, but WriteToDataBuffer always sends 0 in its
            // place.
            m_nReserved = rBuf.ReadShort();
            // The Elo rating sits inside a sized block, matching the BeginSizedWrite/EndSizedWrite
            // pair in WriteToDataBuffer.
            rBuf.BeginSizedRead();
            bOK &= m_aEloRating.ReadFromDataBuffer(rBuf); // ELO 
            rBuf.EndSizedRead();                        
            return bOK;
        }

        public override void WriteToDataBuffer(DataBuffer rBuf)
        {
            base.WriteToDataBuffer(rBuf);
            rBuf.WriteInt(m_iRating);
            rBuf.WriteInt(m_eFIDETitle);
            rBuf.WriteInt(m_eStatus);
            m_aGeoCoords.WriteToDataBuffer(rBuf);
            rBuf.WriteShort(m_sFlags);
            rBuf.WriteShort(0);
            rBuf.BeginSizedWrite();
            m_aEloRating.WriteToDataBuffer(rBuf);
            rBuf.EndSizedWrite();
        }

        /// <summary>
        /// Getter functions go here
        /// </summary>

        public string GetUserIdStr()
        {
            return GetName();
        }
        public virtual GeoCoordinates GetGeoCoordinates()
        {
            return m_aGeoCoords;
        }

        public PlayerGender GetGender()
        {
            return m_eGender;
        }

        public int GetRating()
        {
            return m_iRating;
        }

        public int GetFIDETitle()
        {
            return m_eFIDETitle;
        }

        public EloRating GetEloRating()
        {
            return m_aEloRating;
        }

        public bool CanReceivePayments() { return HasFlag(1); }
        public bool GetEngineAllowed() { return HasFlag(2); }
        public bool GetIsPremiumAccount() { return HasFlag(4); }
        /// <summary>
        /// Tests one bit of m_sFlags. With flags 5, payments and premium are true and engine use is
        /// false.
        /// </summary>
        bool HasFlag(short nFlag) { return (m_sFlags & nFlag) != 0; }

        public int GetNRank()
        {
            // Only the low four bits of the compressed rank give the rank number; 0x23 yields 3.
            return new CPlayerRank((PlayerRankType)(m_nRankCompressed & 0x0F)).m_nRank;
        }
    }
}
