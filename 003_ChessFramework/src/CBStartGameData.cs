/*
 * Holds the start of a game between two players and converts it to and from a DataBuffer in a
 * fixed field order. A read takes the base class data first, then game and player ids, the restart
 * flag and two time limits. Optional start moves and a stake follow, then a sized block with both
 * Elo values and one more integer. The message constructor rewinds the buffer before reading, and
 * after a read the Elo values are swapped if needed so WhElo belongs to white.
 */
using FrameWork;
using ChessFrameWork;

public class CBStartGameData : CBSessionData {

	private int	 					m_idFirst, m_idSecond;
	private int						m_idWhite;
	private	bool					m_restart;
	private int						m_nTimelimit;
	private int						m_nTimelimit2;
	private NetAddress				m_aNet = new NetAddress();

	private NetAddress				m_adOppNet = new NetAddress();

	private DucatsStake				m_ducatsStake = new DucatsStake();
	
	private CBMoves					m_startMoves;

	private int						m_nWhElo;
	private int						m_nBlElo;

	private int						m_in10SecAPgn;

    /// <summary>
    /// Start data of a new game between two players: white is the first player, black the second.
    /// </summary>
    public CBStartGameData( int _idGame, int _idGroup, SessionBits _nFlags, ClockParams _aClock, string _strWhite, string _strBlack, int _idWhite, int _idBlack, int _nWhElo, int _nBlElo ) {
        Init();
        m_idGame = _idGame;
        m_idGroup = _idGroup;
        m_nFlags = _nFlags;
        m_aClockParams = _aClock;
        m_strWhite = _strWhite;
        m_strBlack = _strBlack;
        // The first player is made white here, so GetIdBlack returns the second id and no Elo swap
        // is needed.
        m_idFirst = m_idWhite = _idWhite;
        m_idSecond = _idBlack;
        m_nWhElo = _nWhElo;
        m_nBlElo = _nBlElo;
    }

    public CBStartGameData( CSocketsMessage rMsg ) {
        Init();
		
        DataBuffer pBuf = rMsg.GetPDataBuf();
		if ( pBuf != null ) {
			// Reading starts at the buffer's beginning, whatever position the message left it at.
			pBuf.Rewind();
			ReadFromDataBuffer( pBuf );
		}
    }
    
    public override bool ReadFromDataBuffer(DataBuffer rBuf) {
        // Fields are read by position with no tags, so this order must match WriteToDataBuffer and
        // the sending side.
        base.ReadFromDataBuffer( rBuf );
	
        m_idGame              = rBuf.ReadInt();
        m_idFirst             = rBuf.ReadInt();
        m_idSecond            = rBuf.ReadInt();
        m_idWhite             = rBuf.ReadInt();
		
        m_restart = rBuf.ReadBool();
	
        m_nTimelimit = rBuf.ReadInt();
        m_nTimelimit2 = rBuf.ReadInt();
		
        if ( HasStartMoves ) {
			m_startMoves = null;
			
            m_startMoves = new CBMoves();
			
            // A 32-bit value comes before the move list and is read first, so the moves start at
            // the right position.
            int ll = rBuf.ReadInt();
            bool ok = m_startMoves.ReadFromDataBuffer( rBuf );
			
            rBuf.BeginSizedRead();
            int rest = rBuf.EndSizedRead();
        }

		if ( GetWithDucatsStake() ) {
			bool ok = m_ducatsStake.ReadFromDataBuffer( rBuf );
		}
		
        // The Elo values are stored as 16-bit fields inside a sized block, followed by one more
        // integer.
        rBuf.BeginSizedRead();
		
        m_nWhElo = rBuf.ReadInt16();
        m_nBlElo = rBuf.ReadInt16();

        // Elos arrive in first/second order and are swapped when the first player is black.
        // Example: first id 7, white id 9, read 1500 then 1800 gives WhElo 1800 and BlElo 1500.
        if ( m_idFirst != m_idWhite ) {
            int t = m_nWhElo; m_nWhElo = m_nBlElo; m_nBlElo = t;
        }
		
		m_in10SecAPgn = rBuf.ReadInt();
		
        rBuf.EndSizedRead();
		
        return true;
    }
    
    /// <summary>
    /// Writes what ReadFromDataBuffer reads, for a game without start moves and without a stake.
    /// </summary>
    public override void WriteToDataBuffer(DataBuffer rBuf) {
        base.WriteToDataBuffer( rBuf );

        rBuf.WriteInt( m_idGame );
        rBuf.WriteInt( m_idFirst );
        rBuf.WriteInt( m_idSecond );
        rBuf.WriteInt( m_idWhite );

        rBuf.WriteBool( m_restart );

        rBuf.WriteInt( m_nTimelimit );
        rBuf.WriteInt( m_nTimelimit2 );

        rBuf.BeginSizedWrite();
        // The first player is white.
        rBuf.WriteShort( (short)m_nWhElo );
        rBuf.WriteShort( (short)m_nBlElo );
        rBuf.WriteInt( m_in10SecAPgn );
        rBuf.EndSizedWrite();
    }

    public int GetIdWhite() {
        return m_idWhite;
    }
    public int GetIdBlack() {
        // Black is whichever player id is not white. Example: first 5, second 9, white 9 gives 5.
        if ( m_idFirst == m_idWhite ) {
            return m_idSecond;
        }
        return m_idFirst;
    }
    public bool GetRestart() {
        return m_restart;
    }
    public int WhElo {
		get {return m_nWhElo;}
	}
    public int BlElo {
		get {return m_nBlElo;}
	}
    public bool Rated {
		get {return GetRated();}
	}
	
    public CBMoves StartMoves {
		get {return m_startMoves;}
	}
    public bool IsRestart {
		get {return GetRestart();}
	}
}
