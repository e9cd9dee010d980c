using Android.Support.V4.App;
using ChessFrameWork;
using FrameWork;

namespace PlayChess
{
	/// <summary>
	/// What the accounts screen fetches for one account and hands to the account screens: player
	/// data, picture, Elo data, rank and payment account. Complete once each of the five has been
	/// set. The progress dialog stays with this instance; the rest goes through a DataBuffer.
	/// </summary>
	public class AccountCallCtx : IDataBufferSerializable
	{
		private const int PLAY_DATA = 1;
		private const int PICTURE = 2;
		private const int ELO_DATA = 4;
		private const int RANK_INFO = 8;
		private const int PAYMENT_ACCOUNT = 16;
		private const int ALL_PARTS = 31;

		private int m_nParts;
		private ChessCBPlayerData m_playData;
		private byte[] m_arrPicture;
		private EloResultData m_eloData;
		private RankInfoData m_rankInfo;
		private CBPaymentAccountData m_paymentAccount;

		public DialogFragment Dialog { get; set; }

		public bool Edit { get; set; }

		public ChessCBPlayerData PlayData
		{
			get { return m_playData; }
			set { m_playData = value; m_nParts |= PLAY_DATA; }
		}

		public byte[] Picture
		{
			get { return m_arrPicture; }
			set { m_arrPicture = value; m_nParts |= PICTURE; }
		}

		public EloResultData EloData
		{
			get { return m_eloData; }
			set { m_eloData = value; m_nParts |= ELO_DATA; }
		}

		public RankInfoData RankInfo
		{
			get { return m_rankInfo; }
			set { m_rankInfo = value; m_nParts |= RANK_INFO; }
		}

		public CBPaymentAccountData PaymentAccount
		{
			get { return m_paymentAccount; }
			set { m_paymentAccount = value; m_nParts |= PAYMENT_ACCOUNT; }
		}

		public bool Complete
		{
			get { return m_nParts == ALL_PARTS; }
		}

		public bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			Edit = _pDataBuf.ReadBool();
			PlayData = Read(_pDataBuf, new ChessCBPlayerData());
			Picture = _pDataBuf.ReadBool() ? _pDataBuf.ReadByteArray() : null;
			EloData = Read(_pDataBuf, new EloResultData());
			RankInfo = Read(_pDataBuf, new RankInfoData());
			PaymentAccount = Read(_pDataBuf, new CBPaymentAccountData());
			return true;
		}

		public void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteBool(Edit);
			Write(_pDataBuf, PlayData);
			_pDataBuf.WriteBool(Picture != null);
			if (Picture != null)
				_pDataBuf.WriteByteArray(Picture);
			Write(_pDataBuf, EloData);
			Write(_pDataBuf, RankInfo);
			Write(_pDataBuf, PaymentAccount);
		}

		/// <summary>
		/// A part is written behind a flag that tells whether it is there.
		/// </summary>
		private static T Read<T>(DataBuffer _pDataBuf, T _empty) where T : IDataBufferSerializable
		{
			if (!_pDataBuf.ReadBool())
				return default(T);
			_empty.ReadFromDataBuffer(_pDataBuf);
			return _empty;
		}

		private static void Write(DataBuffer _pDataBuf, IDataBufferSerializable _part)
		{
			_pDataBuf.WriteBool(_part != null);
			if (_part != null)
				_part.WriteToDataBuffer(_pDataBuf);
		}
	}
}
