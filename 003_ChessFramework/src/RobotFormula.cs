/*
 * Holds a play count, a login, and lists of wins, draws and played entries. SetDefaults resets
 * them all, and the constructor calls it.
 */
using System;
using System.Collections.Generic;
using FrameWork;

namespace ChessFrameWork
{
	public class RobotFormula
	{
		uint m_nPlayCount;
		String m_sLogin;
		List<String> m_listWins = new List<string>();
		List<String> m_listDraws = new List<string>();
		List<PlayedInfo> m_listPlayed = new List<PlayedInfo>();

		public RobotFormula()
		{
			SetDefaults();
		}
		public void SetDefaults()
		{
			m_listPlayed.Clear();
			m_listWins.Clear();
			m_listDraws.Clear();
			m_sLogin = "";
			m_nPlayCount = 0;
		}
	}
}
