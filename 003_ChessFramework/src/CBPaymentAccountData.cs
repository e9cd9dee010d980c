/*
 * Holds a user's payment account state and moves it through a DataBuffer as a socket message body:
 * a MoneyAccount, premium and mobile expiry dates with a flag word each, and a transaction date.
 * ReadFromDataBuffer and WriteToDataBuffer use the same order: account, premium expiry, financial
 * flags, mobile expiry, mobile flags, transaction date. The four-argument constructor sets no
 * flags, so both flag words are written as 0 for an object built that way.
 */
using FrameWork;
using ChessFrameWork;

namespace ChessFrameWork
{
    // *****************************  CBPaymentAccountData *****************************

    public class CBPaymentAccountData : SocketMessageable
    {
        private MoneyAccount     m_account;
        private CBDate    m_dPremiumExpiry;
        private int       m_nFinancialFlags;
        private CBDate    m_dMobileExpiry;
        private int       m_nMobileFlags;
        private CBDate    m_dTransactionReceivedL;

        public CBPaymentAccountData(CSocketsMessage _msg)
            : base(_msg)
        {
        }

        public CBPaymentAccountData()
        {
        }

        public CBPaymentAccountData(MoneyAccount _account, CBDate _dPremiumExpiry, CBDate _dMobileExpiry, CBDate _dTransactionReceived)
        {
            m_account = _account;
            m_dPremiumExpiry = _dPremiumExpiry;
            m_dMobileExpiry = _dMobileExpiry;
            m_dTransactionReceivedL = _dTransactionReceived;
        }

        public override bool ReadFromDataBuffer(DataBuffer _pDataBuf)
        {
            // A new MoneyAccount is created on every read, replacing any account given to the
            // constructor.
            m_account = new MoneyAccount();
            m_account.ReadFromDataBuffer(_pDataBuf);
            m_dPremiumExpiry = _pDataBuf.ReadCBDate();
            m_nFinancialFlags = _pDataBuf.ReadInt();

            m_dMobileExpiry = _pDataBuf.ReadCBDate();
            m_nMobileFlags = _pDataBuf.ReadInt();

            m_dTransactionReceivedL = _pDataBuf.ReadCBDate();
            return true;
        }

        public override void WriteToDataBuffer(DataBuffer _pDataBuf)
        {
            m_account.WriteToDataBuffer(_pDataBuf);
            _pDataBuf.WriteCBDate(m_dPremiumExpiry);
            _pDataBuf.WriteInt(m_nFinancialFlags);
            _pDataBuf.WriteCBDate(m_dMobileExpiry);
            _pDataBuf.WriteInt(m_nMobileFlags);
            _pDataBuf.WriteCBDate(m_dTransactionReceivedL);
        }
        /// <summary>
        /// Credit in ducats, read straight from the held account's m_nDucatsCredit field.
        /// </summary>
        public int Ducates
        {
            get { return m_account.m_nDucatsCredit; }
       	}
        
        /// <summary>
        /// Expiry and PremiumExpiry both return the premium expiry date.
        /// </summary>
        public CBDate Expiry
        {
            get { return m_dPremiumExpiry; }
        }
        public CBDate MobileExpiry
        {
            get { return m_dMobileExpiry; }
        }
        public CBDate PremiumExpiry
        {
            get { return m_dPremiumExpiry; }
        }
    }
};
