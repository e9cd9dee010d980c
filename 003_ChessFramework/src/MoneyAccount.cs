/*
 * Serializes an account record as a fixed sequence of ints, shorts, a date, a flag and a banking
 * connection. Read and write use the same order, so any change to the field order must be made in
 * both. The value ReadFromDataBuffer returns reflects only the banking connection's read.
 */
using FrameWork;


namespace ChessFrameWork
{
	public class MoneyAccount : IDataBufferSerializable
	{
		public int m_nDucatsCredit;
		public int m_nReserved1;
		public short m_nReserved2;
		public short m_nCntPayment;
		public int m_nDucatsTotalCredit;
		public int m_nReserved3;
		public CBDate m_dateLastTransaction = new CBDate();
		public BankingConnection aConnection = new BankingConnection();
		public bool m_bMayEarnMoney;

		public MoneyAccount()
		{
		}



		public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			m_nDucatsCredit = _pDataBuf.ReadInt();
			m_nReserved1 = _pDataBuf.ReadInt();
			m_nReserved2 = _pDataBuf.ReadShort();
			m_nCntPayment = _pDataBuf.ReadShort();
			m_nDucatsTotalCredit = _pDataBuf.ReadInt();
			m_nReserved3 = _pDataBuf.ReadInt();
			m_dateLastTransaction = _pDataBuf.ReadCBDate(); 
			m_bMayEarnMoney = _pDataBuf.ReadBool(); 
			return aConnection.ReadFromDataBuffer(_pDataBuf);
			

		}
		public void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteInt(m_nDucatsCredit);
			_pDataBuf.WriteInt(m_nReserved1);
			_pDataBuf.WriteShort(m_nReserved2);
			_pDataBuf.WriteShort(m_nCntPayment);
			_pDataBuf.WriteInt(m_nDucatsTotalCredit);
			_pDataBuf.WriteInt(m_nReserved3);
			_pDataBuf.WriteCBDate(m_dateLastTransaction); 
			_pDataBuf.WriteBool(m_bMayEarnMoney); 
			aConnection.WriteToDataBuffer(_pDataBuf);
		}
	}


}
