/*
 * Bundles a game with a descriptor positioned inside it, so that a game and its current move can
 * be sent through a data buffer and restored. Each write puts the descriptor's move index before
 * the game. Each read takes the index first, rebuilds the game, and only then attaches the
 * descriptor and moves it to that index.
 */
namespace ChessFrameWork
{
    public class GameAndDescriptor
    {
        public GameAndDescriptor() { }
        public GameAndDescriptor(GameDescriptor rGameDes)
        {
            m_game = new CBGame(rGameDes.GetGame());
            m_descriptor = new GameDescriptor(rGameDes);
            m_descriptor.SetGame(m_game);
            // Navigating by the source's line stack and move number puts the new descriptor at the
            // same spot as the source.
            m_descriptor.GotoMove(rGameDes.GetLineStack(), rGameDes.GetMoveNo());
        }

        public bool ReadFromDataBuffer(FrameWork.DataBuffer aDB)
        {
            nMoveIndex = aDB.ReadInt();
            m_game = new CBGame();
            bool hasData = m_game.ReadFromDataBuffer(aDB);
            // When the game reports no data, the descriptor is left as it was, although nMoveIndex
            // already holds the value read.
            if (hasData)
            {
                m_descriptor.SetGame(m_game);
                m_descriptor.GotoMoveIndex(nMoveIndex, true);
            }
            return hasData;
        }

        // new version
        public bool ReadFromDataBuffer2(FrameWork.DataBuffer aDB)
        {
            nMoveIndex = aDB.ReadInt();
            m_game = new CBGame();
            bool hasData = m_game.ReadFromDataBuffer2(aDB);
            if (hasData)
            {
                m_descriptor.SetGame(m_game);
                m_descriptor.GotoMoveIndex(nMoveIndex, true);
            }
            return hasData;
        }
        public void WriteToDataBuffer(FrameWork.DataBuffer rBuf)
        {
            rBuf.WriteInt(m_descriptor.GetMoveIndex());
            m_game.WriteToDataBuffer(rBuf);
        }

        public void WriteToDataBuffer2(FrameWork.DataBuffer rBuf)
        {
            rBuf.WriteInt(m_descriptor.GetMoveIndex());
            m_game.WriteToDataBuffer2(rBuf);
        }

        public CBGame Game
        {
            get { return m_game; }
        }

	    public GameDescriptor GameDescriptor {
	        get { return m_descriptor; }
	        set { m_descriptor = value; }
	    }

        public int nMoveIndex;
        private CBGame m_game = new CBGame();
        private GameDescriptor m_descriptor = new GameDescriptor();
    }
}
