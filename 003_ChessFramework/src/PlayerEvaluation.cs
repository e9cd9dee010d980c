/*
 * Wraps a player's evaluation as a socket message: a name followed by seven short counters,
 * written and read in the same fixed order. The constructor zeroes the counters through
 * Constructor and then stores the name. Only game applause has a public accessor.
 */
using FrameWork;

namespace ChessFrameWork
{
	/// <summary>
	/// Player evaluation message with a name and short counters, sent with message type PLAYEREVALUATION.
	/// </summary>
	public class PlayerEvaluation : SocketMessageable
	{
		/// <summary>
		/// Upper bound passed to ReadString for the name.
		/// </summary>
		const int MAX_CBSTRING = 256;
		protected string    m_strName;
		protected short     m_nFairness;
		protected short     m_nFairnessWeight;
		protected short     m_nCharacter;
		protected short     m_nCharacterWeight;
		protected short     m_nGameApplause;
		protected short     m_nEventApplause;
		protected short     m_nSupportApplause;

		public PlayerEvaluation(string rName)
		{
			Constructor();
			m_strName = rName;
		}

		public override void WriteToDataBuffer(DataBuffer _pDataBuf)
		{
			_pDataBuf.WriteString(m_strName);
			_pDataBuf.WriteShort(m_nFairness);
			_pDataBuf.WriteShort(m_nFairnessWeight);
			_pDataBuf.WriteShort(m_nCharacter);
			_pDataBuf.WriteShort(m_nCharacterWeight);
			_pDataBuf.WriteShort(m_nGameApplause);
			_pDataBuf.WriteShort(m_nEventApplause);
			_pDataBuf.WriteShort(m_nSupportApplause);
		}

		/// <summary>
		/// Reads in the order written; the name is limited to MAX_CBSTRING and a longer one makes
		/// the result false.
		/// </summary>
		public override bool ReadFromDataBuffer(DataBuffer _pDataBuf)
		{
			bool bOk = _pDataBuf.ReadString(ref m_strName, MAX_CBSTRING);
			m_nFairness = _pDataBuf.ReadShort();
			m_nFairnessWeight = _pDataBuf.ReadShort();
			m_nCharacter = _pDataBuf.ReadShort();
			m_nCharacterWeight = _pDataBuf.ReadShort();
			m_nGameApplause = _pDataBuf.ReadShort();
			m_nEventApplause = _pDataBuf.ReadShort();
			m_nSupportApplause = _pDataBuf.ReadShort();
			return bOk;
		}

		/// <summary>
		/// Tags the message as PLAYEREVALUATION when it is sent.
		/// </summary>
		protected override int GetUserMsgType()
		{
			return (int)UserDataMsgType.PLAYEREVALUATION;
		}

		public short NGameApplause
		{
			get { return m_nGameApplause; }
			set { m_nGameApplause = value; }
		}

		private void Constructor()
		{
			m_nFairness = 0;
			m_nFairnessWeight = 0;
			m_nCharacter = 0;
			m_nCharacterWeight = 0;
			m_nGameApplause = 0;
			m_nEventApplause = 0;
			m_nSupportApplause = 0;
		}

	}
}
