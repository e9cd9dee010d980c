using System.Collections.Generic;

namespace ChessFrameWork
{
    /// <summary>
    /// Chess titles as bits of a short: 1 GM, 2 IM, 4 FM, 8 CM, 16 WGM, 32 WIM, 64 WFM, 128 WCM.
    /// </summary>
    public class CBTitle
    {
        private static readonly string[] s_arrTitles = { "GM", "IM", "FM", "CM", "WGM", "WIM", "WFM", "WCM" };
        private readonly short m_nTitles;

        public CBTitle(short _nTitles)
        {
            m_nTitles = _nTitles;
        }

        public string GetAllTitles()
        {
            List<string> titles = new List<string>();
            for (int i = 0; i < s_arrTitles.Length; i++)
            {
                if ((m_nTitles & (1 << i)) != 0)
                    titles.Add(s_arrTitles[i]);
            }
            return string.Join(" ", titles);
        }
    }
}
