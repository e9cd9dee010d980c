namespace FrameWork
{
	/// <summary>
	/// A player's rank; compressed, the low 4 bits hold the rank and bit 4 the premium mark.
	/// </summary>
	public class CPlayerRank
	{
		public CPlayerRank()
		{
		}

		public CPlayerRank(PlayerRankType _eRank)
		{
			this.m_nRank = (int)_eRank;
		}

		public void CreateFromCompressed(int _nCompressed)
		{
			this.m_nRank = _nCompressed & 0x0F;
			this.m_bPremium = (_nCompressed & 0x10) != 0;
		}

		public int GetNCompressed()
		{
			return (this.m_nRank & 0x0F) | (this.m_bPremium ? 0x10 : 0);
		}

		public void SetIsPremium()
		{
			this.m_bPremium = true;
		}

		public int m_nRank;

		private bool m_bPremium;
	}
}
