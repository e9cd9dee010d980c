using FrameWork;

namespace ChessFrameWork
{
    /// <summary>
    /// Whether the local player plays as a human, a computer or a centaur, and the formula that
    /// filters the challenges a human player gets.
    /// </summary>
    public class ServerPlayingMode
    {
        public ServerPlayingModeType m_eMode = ServerPlayingModeType.SPM_HUMAN_PLAYER;
        public ChallengeFormula m_aFormulaHuman = new ChallengeFormula();

        /// <summary>
        /// The player-type bit of CPlayerStatus for this mode.
        /// </summary>
        public int GetPlayerStatusBits()
        {
            switch (m_eMode)
            {
                case ServerPlayingModeType.SPM_COMPUTER_PLAYER: return (int)CPlayerStatus.Status.PS_ENGINE;
                case ServerPlayingModeType.SPM_CENTAUR_PLAYER: return (int)CPlayerStatus.Status.PS_CENTAUR;
                default: return (int)CPlayerStatus.Status.PS_HUMAN;
            }
        }
    }
}
