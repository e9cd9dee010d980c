/*
 * Declares the shared vocabulary of the chess framework: event delegates for game, notation and
 * move changes, and enums coding pieces, notation styles, results, ratings, session flags, status
 * codes and annotation kinds. It also declares the interfaces through which databases, opening
 * books, engines, chat threads and online game sessions are reached. Many interfaces come as a
 * plain form plus an async form that adds Begin/End pairs in the IAsyncResult pattern, where each
 * End call takes the IAsyncResult returned by its matching Begin. Factory interfaces create
 * databases, books and engines. Several enums are flag sets combined with bitwise OR, and some mix
 * plain counts or aliases in with the flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.IO;
using System.IO.Compression;
using System.Net.Sockets;

using FrameWork;
using ChessFrameWork.SSubFrmwrk;

namespace ChessFrameWork
{
  /// <summary>
  /// The AnnoType argument tells which kind of annotation changed; AnnoType values can carry a pre
  /// bit, so a handler comparing kinds must allow for it.
  /// </summary>
  public delegate void AnnoChangedHandler(
    Object _sender, AnnoType _hintType);
  public delegate void CurPosChangedHandler(
    Object _sender);
  public delegate void GameChangedHandler(
    Object _sender);
  /// <summary>
  /// Only the previous result travels with the event: the handler gets the sender and the
  /// GameResult that held before the change.
  /// </summary>
  public delegate void GameResultChangedHandler(
    Object        sender, 
    GameResult    oldRes);
  public delegate void HeaderChangedHandler(
    Object _sender);
  /// <summary>
  /// Reports a finished move together with the MoveEnterType telling how it was entered, plus an
  /// int line argument.
  /// </summary>
  public delegate void MoveHandler(
    Object        _sender, 
    CBMove        _mvDone, 
    MoveEnterType _type, 
    int           _line);
  public delegate void NavigateHandler(
    Object _sender);

  /// <summary>
  /// Apart from MET_CANCEL, each value is a distinct single bit from 64 (1 &lt;&lt; 6) to 4096 (1
  /// &lt;&lt; 12). MET_CANCEL is -1, which has every bit set, so a mask test such as (x &amp;
  /// MET_CANCEL) != 0 is true for every member; compare it with equality instead.
  /// </summary>
  public enum MoveEnterType
  {
    MET_CANCEL          = -1,
    MET_QUERY           = 1 << 6,
    MET_OVERWRITE_MAIN  = 1 << 7,
    MET_OVERWRITE_LINE  = 1 << 8,
    MET_NEWLINE         = 1 << 9,
    MET_INSERT          = 1 << 10,
    MET_NEWMAINLINE     = 1 << 11,
    MET_INSERT_MAIN     = 1 << 12
  }

  /// <summary>
  /// ALG is zero, meaning neither style bit is set, and TYPE (3) masks the two style bits; LONG and
  /// FIGURIN are independent modifiers. Example: DESC | LONG is 5, and 5 &amp; TYPE gives 1, which
  /// is DESC.
  /// </summary>
  [Flags]
  public enum NotaType  // enum NOTA
  {   
    ALG = 0, 
    DESC= 1 << 0,
    CORR= 1 << 1, 
    TYPE= DESC | CORR,
    LONG= 1 << 2,
    FIGURIN = 1 << 3
  };
  /// <summary>
  /// White pieces are 1 to 6 and each black piece is its white kind plus 8, so bit 3 marks black
  /// and (p &amp; 7) yields the kind. Example: BLACK_ROOK is 13, and 13 &amp; 7 is 5, which is
  /// ROOK. COUNT (15) sizes tables indexed directly by piece value; no named piece uses 7 or 8.
  /// </summary>
  public enum Piece : byte // (enum PIECE)
  {
	  NULL        = 0, 
	  KING        = 1, 
    WHITE_KING  = KING,
	  QUEEN       = 2, 
    WHITE_QUEEN = QUEEN,
	  KNIGHT      = 3, 
    WHITE_KNIGHT= KNIGHT,
	  BISHOP      = 4, 
    WHITE_BISHOP= BISHOP,
	  ROOK        = 5, 
    WHITE_ROOK  = ROOK,
	  PAWN        = 6, 
    WHITE_PAWN  = PAWN,
    BLACK_KING  = KING + 8,
	  BLACK_QUEEN = QUEEN + 8,
	  BLACK_KNIGHT= KNIGHT + 8, 
	  BLACK_BISHOP= BISHOP + 8,
	  BLACK_ROOK  = ROOK + 8,
	  BLACK_PAWN  = PAWN + 8, 
	  COUNT       = BLACK_PAWN + 1 // 6 + 8 + 1
  };


}
namespace ChessFrameWork
{
  public interface ICatalogChessDatabase
  {
    IEnumerable<String> GetKeywords(String _strPrefix, int _cntLimit);
    Int32 MinimalLength { get; }
  }
  /// <summary>
  /// Adds a Begin/End pair for the keyword query; BeginGetAllKeywords takes the same prefix and
  /// limit as GetKeywords, and EndGetAllKeywords returns the keywords.
  /// </summary>
  public interface IAsyncCatalogChessDatabase : ICatalogChessDatabase
  {
    IAsyncResult BeginGetAllKeywords(String _strPrefix, Int32 _cntLimit, AsyncCallback _cb, Object _ctx);
    IEnumerable<String> EndGetAllKeywords(IAsyncResult _ar);
  }

  public interface IChatThread
  {
    #region Doing
    int Count { get; }
    void Reply(String _strMsg);
    CBChatStreamData this[int _inx] { get; }
    event EventHandler OnChange;
    bool IsLocalReply(int _pos);
    event EventHandler<TMessageArgs<CBChatStreamData>> OnIncoming;
    #endregion Doing
  }


  /// <summary>
  /// These values are passed to IChessBook.Can to ask whether a given book supports a feature.
  /// </summary>
  public enum BookCapability
  {
    GamesCount  = 0,
    LastPlaid   = 1,
    EloStats    = 2,
    ResultStats = 3,
    Weight      = 4,
    Mark        = 5
  }

  public interface IChessBook : IDisposable
  {
    BookResult Lookup(ChessPosition _pos);
    void Close();
    bool Can(BookCapability _cap);
  }
  /// <summary>
  /// _ctx defaults to null, so callers that need no state object can omit it; EndLookup returns the
  /// BookResult.
  /// </summary>
  public interface IAsyncChessBook : IChessBook, IDisposable
  {
    IAsyncResult BeginLookup(ChessPosition _pos, AsyncCallback _cb, Object _ctx = null);
    BookResult EndLookup(IAsyncResult _ar);
  }
  public interface IAsyncChessBookFactory : IChessBookFactory
  {
    IAsyncResult BeginFactoryBook(String _strName, AsyncCallback _cb, Object _oCtx);
    IChessBook EndFactoryBook(IAsyncResult _ar);
  }
  public interface IChessBookSource
  {
    IChessBook CreateBook(ChessDBFilter _filter);
  }

  public interface ILWGameSession
  {
    GameDescriptor GameDescriptor { get; }
    void HandleSessionAction(SessionAction _action);
    bool HandleStatusChange(CBGameStatusChange _stt);
    int IdGame { get; }
    IChatThread ChatThread { get; } 

    void Close(); 
    void HandleSetClock(SetClockData _aSCD);
  }

  /// <summary>
  /// Games and headers are addressed by Int32 index; LoadHeaders reads several headers in one call,
  /// taking any enumerable of indexes.
  /// </summary>
  public interface IChessDatabase : IDisposable
  {
    String Path { get; }
    String Name { get; }
    CBGame LoadGame(Int32 _inx);
    CHeader LoadHeader(Int32 _inx);
    CHeader[] LoadHeaders(IEnumerable<Int32> _enuInx);
    Int32 Count { get; }
    bool ReadOnly { get; }
    void Close();
    bool StableIds { get; }
  }

  /// <summary>
  /// Besides the Begin/End pairs, LoadHeaderSync gives a blocking way to read one header.
  /// </summary>
  public interface IAsyncChessDatabase : IChessDatabase, IDisposable
  {
    IAsyncResult BeginLoadGame(Int32 _inx, AsyncCallback _cb, Object _objCtx = null);
    CBGame EndLoadGame(IAsyncResult _res);

    IAsyncResult BeginLoadHeader(Int32 _inx, AsyncCallback _cb, Object _objCtx = null);
    CHeader EndLoadHeader(IAsyncResult _res);

    IAsyncResult BeginLoadHeaders(IEnumerable<Int32> _enuInx, AsyncCallback _cb, Object _objCtx = null);
    CHeader[] EndLoadHeaders(IAsyncResult _res);

    CHeader LoadHeaderSync(Int32 _inx);
  }
  /// <summary>
  /// BeginFactory takes the same name, read-only and create arguments as Factory and adds the
  /// callback and context of the async pattern.
  /// </summary>
  public interface IAsyncChessDatabaseFactory : IChessDatabaseFactory
  {
    IAsyncResult BeginFactory(String _strName, Boolean _bReadOnly, Boolean _bCreate, AsyncCallback _cb, Object _oCtx);
    IChessDatabase EndFactory(IAsyncResult _ar);
  }
  public interface IChessDatabaseFactory
  {
    IChessDatabase Factory(String _strName, Boolean _bReadOnly, Boolean _bCreate);
  }
  /// <summary>
  /// Search takes a filter plus an IIndexSubset passed in as a hint and returns the matching
  /// IIndexSubset.
  /// </summary>
  public interface ISearchableChessDatabase
  {
    IIndexSubset Search(ChessDBFilter _fltr, IIndexSubset _setSuperHint);
  }
  public interface IAsyncSearchableChessDatabase : ISearchableChessDatabase  // async-lized 
  {
    IAsyncResult BeginSearch(ChessDBFilter _fltr, IIndexSubset _setInx, AsyncCallback _cb, Object _ctx);
    IIndexSubset EndSearch(IAsyncResult _ar);
  }

  /// <summary>
  /// Games are replaced and deleted by index; AppendGame returns an Int32.
  /// </summary>
  public interface IUpdatableChessDatabase
  {
    void ReplaceGame(CBGame _gm, int _inx);
    Int32 AppendGame(CBGame _gm);
    void DeleteGames(IEnumerable<Int32> _arrInx);
  }

  public interface IAsyncUpdatableChessDatabase: IUpdatableChessDatabase
  {
    IAsyncResult BeginReplaceGame(CBGame _gm, int _inx, AsyncCallback _cb, Object _ctx);
    void EndReplaceGame(IAsyncResult _ar);

    IAsyncResult BeginAppendGame(CBGame _gm, AsyncCallback _cb, Object _ctx);
    int EndAppendGame(IAsyncResult _ar);

    IAsyncResult BeginDeleteGames(IEnumerable<Int32> _arrInx, AsyncCallback _cb, Object _ctx);
    void EndDeleteGames(IAsyncResult _ar);

  }
  


  /// <summary>
  /// LowerBound and UpperBound are separate bits and Exact (3) is both. A test such as (t &amp;
  /// LowerBound) != 0 therefore also succeeds for Exact.
  /// </summary>
  public enum LineEvalType
  {
    LowerBound = 1 << 0,
    UpperBound = 1 << 1,
    Exact = LowerBound | UpperBound 
  }

  /// <summary>
  /// Done is zero; each other value names a distinct outcome of a line operation.
  /// </summary>
  public enum LineOpResult
  {
    Done            = 0,
    NoMoreLines     = 1,
    DoneNothing     = 2,
    NoMainLine      = 3,
    TooMuchLines    = 4,
    NoMemory        = 5,
    NotInLine       = 6,
    NoLineToDelete  = 7
  }


  public enum NotationItemType
  { 
    LINE_BEGIN    = 0,
    LINE_END      = 1,
    MOVE          = 2,
    COMMENT       = 3,
    DIAGRAM       = 4,
    COL_INFO      = 5,
    EVAL          = 6,
    RESULT        = 7
  }

  public enum ServerPlayingModeType
  {
    SPM_HUMAN_PLAYER    = 0,
    SPM_COMPUTER_PLAYER = 1,
    SPM_CENTAUR_PLAYER  = 2
  }


  public enum OptionType 
  {
    CHECK   = 0,
    SPIN    = 1,
    COMBO   = 2,
    BUTTON  = 3,
    STRING  = 4,
    PATH    = 5
  }

  /// <summary>
  /// Results are not returned from Go; they reach the IChessEngineListener objects registered
  /// through AddListener. Go takes a start position as a FEN string, an array of moves with a
  /// separate count, and a GoCmd.
  /// </summary>
  public interface IChessEngine
  {
    String Name { get; }

    void AddListener(IChessEngineListener _lstnr);
    void RemoveListener(IChessEngineListener _lstnr);

    void Prepare();
    Boolean Prepared { get; }
    Boolean Calculating { get; }
    Boolean Quitted { get; }
    void Stop();

    void Go(String _strFEN, LWMove[] _arrMvs, int _cntMvs, GoCmd _cmd);
    OptionMetaData[] Options { get; }
    void SetOption(String _strName, Object _oVal);

    void ForceQuit();

    IChessEngineMeta Meta { get; }
  }
  /// <summary>
  /// Every callback receives the reporting engine as _sender, so one listener can serve several
  /// engines.
  /// </summary>
  public interface IChessEngineListener
  {
    void OnReady(IChessEngine _sender);
    void OnBestMove(
      IChessEngine _sender, 
      LWMove       _mvBest, 
      LWMove       _mvPonder);
    void OnInfo(
       IChessEngine  _sender, 
       int           _depth, 
       int           _seldepth, 
       long          _nodes, 
       int           _nps);
    /// <summary>
    /// _type is a LineEvalType, so _eval may be a lower or upper bound rather than exact; the moves
    /// arrive as an array plus a separate count.
    /// </summary>
    void OnLine(
       IChessEngine  _sender, 
       int           _depth, 
       int           _seldepth,
       LineEvalType 	_type,
       bool          _bMateIn,
       int           _eval,
       int           _num, 
       LWMove[]      _arrMvs,
       int           _cntMvs);
    void OnCurrMove(
       IChessEngine _sender,
       int          _num,
       LWMove       _mv); 
    void OnDebugString(
       IChessEngine _sender,
       String       _strDebug);
    void OnErrorAtLoop(IChessEngine _sender);
  }

  public interface IChessEngineActivation
  {
    Boolean Activated { get; } 
    IAsyncResult BeginActivate(object _oSysParam, AsyncCallback _cb, object _ctx); 
    bool EndActivate(IAsyncResult _ar);
  }
  public interface IChessEngineManager : IAsyncChessEngineFactoryExt
  {
    IChessEngineMetaPackage this[String _strID]
    {
      get;
    }
    IChessEngineMetasCollection AllEngines { get; }
    IChessEngineMeta DefaultEngine
    { get; }
    void Refresh();
  }

  /// <summary>
  /// Because a meta is also an IAsyncChessEngineFactory, each meta can create its engine through
  /// BeginFactory and EndFactory.
  /// </summary>
  public interface IChessEngineMeta : IAsyncChessEngineFactory
  {
    String Name { get; }
    String GlobalID { get; }
  }
  
  public interface IAsyncChessEngineFactory
  {
    IAsyncResult BeginFactory(AsyncCallback _cb, Object _ctx);
    IChessEngine EndFactory(IAsyncResult _ar);
  }

  /// <summary>
  /// A package is both a collection of metas, indexable by position or string ID, and an
  /// IAsyncChessEngineFactoryExt.
  /// </summary>
  public interface IChessEngineMetaPackage : IChessEngineMetasCollection, IAsyncChessEngineFactoryExt
  {
    String Packager { get; }
  }

  public interface IChessEngineMetasCollection
  {
    int Count { get; }
    IChessEngineMeta this[int _inx] { get; }
    IChessEngineMeta this[String _strID] { get; }
    IEnumerable<IChessEngineMeta> AsEnumerable { get; }  
  }




  /// <summary>
  /// Each member is its own bit from 0 to 23, so options combine by OR. Example: RATED | WITHCLOCK
  /// is 3. Engine, centaur and GM markers come in white/black pairs on adjacent bits.
  /// </summary>
  [Flags]
  public enum SessionBits
  {
    NONE            =   0,
    RATED           = 1 << 0,
    WITHCLOCK       = 1 << 1,
    ALLOWTRANSMITGAME=1 << 2,
    TAKEBACK        = 1 << 3,
    WITHNETMEETING  = 1 << 4,
    ANALYSIS        = 1 << 5,
    RESUME          = 1 << 6,
    IN_TOURNAMENT   = 1 << 7,
    IN_SIMUL        = 1 << 8,
    WITH_STARTMOVES = 1 << 9,
    PRIVATE         = 1 << 10,
    WITHSTREAMING   = 1 << 11,
    WITH_MANUALCLOCK= 1 << 12,
    DUCATSSTAKE     = 1 << 13,
    WHITE_ENGINE    = 1 << 14,
    BLACK_ENGINE    = 1 << 15,
    WHITE_CENTAUR   = 1 << 16,
    BLACK_CENTAUR   = 1 << 17,
    WHITE_GM        = 1 << 18,
    BLACK_GM        = 1 << 19,
    PREMIUM         = 1 << 20,
    AUTOSTARTENCODER= 1 << 21,
    BLOCK_ENGINES   = 1 << 22,
    MATCH           = 1 << 23
  }

  /// <summary>
  /// Hands the handler the session and an IOffer; the handler answers through Accept or Reject on
  /// that offer.
  /// </summary>
  public delegate void OnDrawOffer(ILWGameSession _session, IOffer _offer);

  public interface IOffer
  {
    void Accept();
    void Reject();
  }

  public enum GameActionType
  {
    GA_NOACTION = 0,
    GA_NEWGAME = 1,
    GA_SETGAME = 2,
    GA_GOTOMOVEINDEX = 3,
    GA_SETMOVE = 4,
    GA_CBMOVEDATA = 5,
    GA_SETANNOTATION = 6,
    GA_DELETELINE = 7,
    GA_PROMOTELINE = 8,
    GA_DELETEPREVIOUS = 9,
    GA_DELETEREMAINING = 10,
    GA_UNANNOTATE = 11,
    GA_ADDANNOTEXT = 12,
    GA_WEBORIGIN = 13,
    GA_SYNC = 14,
    GA_SETGAME2 = 15,
    GA_SETGAMEMOVES = 16,
    GA_SETGAMEHEADER = 17
  }

  /// <summary>
  /// Codes are grouped by number range: 0 to 3 are results, with 0 to 2 equal to BLACK_WINS, DRAW
  /// and WHITE_WINS in GameResult. Then come 260s resign/flag, 270s draw and takeback, 280s abort,
  /// 300s adjourn, 400s begin/restart, 500s watchers, 550s streaming, 570s engine blocking and 600s
  /// watching and start/end. SENDING_ONLYSPECTATORMESSAGES (250) is listed out of numeric order.
  /// </summary>
  public enum CBGS
  {
    UNDEFINED               = -1,
    BLACKWINS               = 0,
    DRAW                    = 1,
    WHITEWINS               = 2,
    ABORT                   = 3,
    RESIGN                  = 260,
    TIMEOVERSTEPPED         = 261,
    CLAIMFLAG               = 262,
    ACCEPT_CLAIMFLAG        = 263,
    REJECT_CLAIMFLAG        = 264,
    YOURMOVE_REQUEST        = 265,
    SIMUL_CLAIMWIN          = 266,
    OFFERDRAW               = 270,
    ACCEPTDRAW              = 271,
    REJECTDRAW              = 272,
    RETRACTDRAW             = 273,
    OFFERTAKEBACK           = 274,
    ACCEPTTAKEBACK          = 275,
    REJECTTAKEBACK          = 276,
    OFFERABORT              = 280,
    ACCEPTABORT             = 281,
    REJECTABORT             = 282,
    CLAIMWIN_ON_DISCONNECT  = 283,
    SERVER_FORCES_ABORT     = 284,
    EARLY_ABORT             = 285,
    ALLOW_ABORT             = 286,
    OFFERADJOURN            = 300,
    ACCEPTADJOURN           = 301,
    REJECTADJOURN           = 302,
    RETRACTADJOURN          = 303,
    QUERYBEGIN              = 400,
    BEGINOK                 = 401,
    QUERYRESTART            = 402,
    RESTARTOK               = 403,
    TRANSMISSION_READY      = 404,
    WINDOWCLOSED            = 405,
    BEGINANALYSIS           = 406,
    GAMERESTARTED           = 407,
    LIVETIME                = 408,
    MINRANKCHAT             = 409,
    TWOMOVESDONE            = 410,
    QUERYBEGINBLACK         = 411,
    BEGINOKBLACK            = 412,
    FORCERELOAD             = 413,
    ADD_WATCHER             = 500,
    REMOVE_WATCHER          = 501,
    REQUEST_WATCHERLIST     = 502,
    REQUEST_GAMEUPDATE      = 503,
    REQUESTGAME_ADDWATCHER  = 504,
    WATCH_NUM               = 505,
    INVITE_WATCHER          = 520,
    STREAMINGON             = 550,
    STREAMINGOFF            = 551,
    BLOCK_ENGINES           = 570,
    ALLOW_ENGINES           = 571,
    SENDING_ONLYSPECTATORMESSAGES = 250,
    WATCHING_OFFERDRAW      = 600,
    WATCHING_OFFERUNDO      = 610,
    STARTGAME               = 620,
    ENDGAME                 = 621,
    TIMEUPDATE              = 622
  }

  /// <summary>
  /// Bits 0 to 4 (mask CBTT_TYPE, 31) hold the tournament kind 0 to 9, bits 5 to 7 (mask CBTT_TIME,
  /// 224) the time control, and bit 8 the team flag. Example: SWISS | BLITZ is 36; 36 &amp; 31
  /// gives 4 and 36 &amp; 224 gives 32. CBTT_NORMAL is 0 (no time bit), and CBTT_RAPID aliases
  /// CBTT_SPEED.
  /// </summary>
  public enum CBTournamentType
  {
    CBTT_NONE         = 0,
    CBTT_SINGLEGAME   = 1,
    CBTT_MATCH        = 2,
    CBTT_ROUNDROBIN   = 3,
    CBTT_SWISS        = 4,
    CBTT_TEAM         = 5,
    CBTT_KO           = 6,
    CBTT_SIMUL        = 7,
    CBTT_SCHEVENINGEN = 8,
    CBTT_COUNT        = 9,
    CBTT_TYPE         = 31,
    CBTT_BLITZ        = 1 << 5,
    CBTT_SPEED        = 1 << 6,
    CBTT_RAPID        = CBTT_SPEED,
    CBTT_NORMAL       = 0,
    CBTT_CORR         = 1 << 7,
    CBTT_TIME         = CBTT_BLITZ | CBTT_SPEED | CBTT_CORR,
    CBTT_TEAM_TOURN   = 1 << 8
  }

  public enum ChallengeColorMode
  {
    AUTO  = 0,
    WHITE = 1,
    BLACK = 2
  }

  public enum FollowEventType
  {
    FOLLOWEVENT_NONE        = 0,
    FOLLOWEVENT_GAME        = 1,
    FOLLOWEVENT_LOGOFF      = 2,
    FOLLOWEVENT_CHANGEDROOM = 3
  }

  public enum NotifyClientMsgType
  {
    NONE                        = 0,
    YOUR_CONNECTION_IS_TOO_SLOW = 1,
    N_SEEKS_MATCHES             = 2
  }

  public enum HighlightColor
  {
    HC_NULL         = 0,
    HC_GREEN        = 1,
    HC_YELLOW       = 2,
    HC_RED          = 3,
    HC_LIGHTRED     = 4,
    HC_LIGHTGREEN   = 5,
    HC_BLUE         = 6,
    HC_CYAN         = 7,
    HC_ORANGE       = 8,
    HC_GRAY         = 9,
    HC_WHITE        = 10,
    HC_BLACK        = 11,
    HC_TRANSP_BLACK = 12,
    HC_TRANSP_WHITE = 13,
    SQCOL_NUM       = 14
  }

  public delegate void OnReady(ILWGameSession _sender);
  public delegate void OnGame(LWSessionManager _mgr, ILWGameSession _session);

  public enum GameType
  {
    GAME_TYPE_CLASSICAL_CHESS = 0, 
    GAME_TYPE_GIVEAWAY_CHESS  = 1, 
    GAME_TYPE_CHESS_960       = 2, 
    GAME_TYPE_OUK_CHATRANG    = 3, 
    GAME_TYPE_TWIN_CHESS      = 4,
    GAME_TYPE_MAKRUK          = 5,
    GAME_TYPE_PAWN_CHESS      = 6,
    GAME_TYPE_ILLEGAL_CHESS   = 7,
    GAME_TYPE_COUNT           = 8
  }


  /// <summary>
  /// Each side owns two bits: W_ALL is 3, B_ALL is 12 and ALL is 15. A single right is removed with
  /// &amp; ~flag; for example, ALL &amp; ~W00 gives 13.
  /// </summary>
  [Flags]
  public enum CastleRights 
  {
    NONE  = 0,
    W000  = 1,
    W00   = 2,
    B000  = 4,
    B00   = 8,
    W_ALL = W000 | W00,
    B_ALL = B000 | B00,
    ALL   = W_ALL | B_ALL
  }
  public enum ClockData
  {
    CD_BLACK_TO_MOVE = (1 << 0)
  }
  public enum ClockType
  {
    CT_BULLET = 0,
    CT_BLITZ  = 1,
    CT_SLOW   = 2
  }
  public enum TCType
  {
    TCT_BLITZ       = 0,
    TCT_TOURN       = 1,
    TCT_TIME        = 2,
    TCT_FISCHER     = 3,
    TCT_BRONSTEIN   = 4,
    TCT_ADDITIONAL  = 5,
    TCT_TACTICS     = 6,
    TCT_NUM         = 7
  }
  /// <summary>
  /// Several names share values: GAME_LOST, GAME_DRAWN and GAME_WON equal BLACK_WINS, DRAW and
  /// WHITE_WINS (0, 1, 2), and LINE equals UNDEFINED_RESULT (3). A switch cannot list both aliases
  /// as separate cases, and ToString may print either name. The 256 to 259 results lie above
  /// RESULT_MAXNUM (255).
  /// </summary>
  public enum GameResult
  {
    GAME_UNFINISHED = -1,
    BLACK_WINS = 0,
    DRAW = 1,
    WHITE_WINS = 2,
    LINE = 3,
    UNDEFINED_RESULT = 3,
    RESULT_MAXNUM = 255,      
    ENGINE_WINS = 256,       
    USER_WINS = 257,        
    REMOTE_WINS = 258,      
    LOCAL_WINS = 259,      
    GAME_WON = 2,
    GAME_LOST = 0,
    GAME_DRAWN = 1
  }


  /// <summary>
  /// Mixes plain counts with flags. COUNT (5), COUNT_EX (10), COUNT_MAX (11), SPECIAL_COUNT (1) and
  /// TOTAL_COUNT (12) are numbers, not masks, and COUNT equals BULLET | SLOW numerically, so never
  /// test a count as a flag. HUMAN equals CLOCKS (7), and ALL_EX1 shares bit 12 with
  /// VARIANT_OUK_CHATRANG. Example: CHESS_960 is 32 | 2 = 34, and ALL is 4351, which excludes
  /// SPECIAL_TACTICS (65536).
  /// </summary>
  public enum RatingType
  {
    COUNT         =  5,             
    COUNT_EX      = 10,
    COUNT_MAX     = COUNT_EX + 1,
    NONE          = 0,
    BULLET        = (1 << 0),
    BLITZ         = (1 << 1),
    SLOW          = (1 << 2),
    CLOCKS        = BULLET | BLITZ | SLOW, 
    ENGINE        = (1 << 3),
    CENTAUR       = (1 << 4),
    VARIANT_CHESS_960   = (1 << 5),
    VARIANT_GIVEAWAY    = (1 << 6),
    VARIANT_TWIN_CHESS  = (1 << 7),

    ENGINE_SLOW   = ENGINE | SLOW,
    ENGINE_BULLET = ENGINE | BULLET,

    HUMAN         = BULLET | BLITZ | SLOW,
    COMPUTER      = ENGINE | CENTAUR,

    VARIANT_OUK_CHATRANG  = (1 << 12),
    ALL_EX1       = (1 << 12),
    
    VARIANTS      = VARIANT_CHESS_960 | VARIANT_GIVEAWAY | VARIANT_TWIN_CHESS | VARIANT_OUK_CHATRANG,
    CHESS_960     = VARIANT_CHESS_960 | BLITZ,
    GIVEAWAY      = VARIANT_GIVEAWAY | BLITZ,
    TWIN_CHESS    = VARIANT_TWIN_CHESS | BLITZ,
    OUK_CHATRANG  = VARIANT_OUK_CHATRANG | BLITZ,
    ALL           = CLOCKS | COMPUTER | VARIANTS,

    SPECIAL_COUNT = 1,
    SPECIAL_TACTICS= 1 << 16,
    SPECIAL_RATING= SPECIAL_TACTICS,
    TOTAL_COUNT   = COUNT_MAX + SPECIAL_COUNT // 12
  }

  public enum FormulaStrengthType
  {
    UNDEFINED     = -1,
    STRONGER      = 0,
    STRONGEREQUAL = 1,
    EQUAL         = 2,
    WEAKEREQUAL   = 3,
    WEAKER        = 4,
    ANYBODY       = 5,
    NUM           = 6
  }

  public enum FormulaClockType
  {
    UNDEFINED     = -1,
    BULLET        = 0,
    FASTBLITZ     = 1,
    BLITZ         = 2, 
    BLITZINCREMENT= 3,
    SLOW          = 4,
    ANYCLOCK      = 5,
    NUM           = 6
  }

  [Flags]
  public enum FormulaFlags
  {
    NONE                = 0,
    ACTIVATED           = 1<<0,
    PLAYSRATED          = 1<<4,
    PLAYSUNRATED        = 1<<5,
    NOENGINES           = 1<<6,
    NOCENTAURS          = 1<<7,
    WITHNETMEETING      = 1<<8,
    WITHDUCATS          = 1<<9,
    FASTCONNECTIONS_ONLY= 1<<10,
    TYPE_ENGINE         = 1<<28
  }


  /// <summary>
  /// DBF_DEFAULT, DBF_CBG and DBF_CBH are all 1, so these are aliases. Values 8 to 14 lie above
  /// DBF_NUM (7), so anything sized or looped by DBF_NUM covers only 0 to 6.
  /// </summary>
  public enum DBFormat 
  {
    DBF_UNKNOWN = 0,
    DBF_DEFAULT = 1,
    DBF_CBG     = 1,
    DBF_CBH     = 1,
    DBF_CBF     = 2,
    DBF_PGN     = 3,
    DBF_CTG     = 4,
    DBF_ONLINE  = 5,
    DBF_CLIP    = 6,
    DBF_NUM     = 7,
    DBF_PATH    = 8,
    DBF_COMPRESSED = 9,
    DBF_TEMP_CBG = 10,
    DBF_GAMEDB  = 11,
    DBF_MEDIA   = 12,
    DBF_CBONE   = 13,
    DBF_SQLITE  = 14
  }

  public enum DBType
  {
    DBT_CLIP      = -1,
    DBT_UNKNOWN   = 0,
    DBT_WORK      = 1,
    DBT_OWN       = 2,
    DBT_MAINBASE  = 3,
    DBT_INFORMANT = 4,
    DBT_OPENING   = 5,
    DBT_CBM       = 6,
    DBT_HISTORY   = 7,
    DBT_CLASSICAL = 8,
    DBT_CORR      = 9,
    DBT_TACTICS   = 10,
    DBT_ANALYSIS  = 11,
    DBT_TRAINING  = 12,
    DBT_ENDINGS   = 13,
    DBT_STUDIES   = 14,
    DBT_BLITZ     = 15,
    DBT_COMPCHESS = 16,
    DBT_PROBLEMS  = 17,
    DBT_PATZER    = 18,
    DBT_GAMBIT    = 19,
    DBT_BDF       = 20,
    DBT_MATCH     = 21,
    DBT_BIOGRAPHY = 22,
    DBT_MULTIMEDIA= 23,
    DBT_IMPORTANT = 24,
    DBT_TEXT      = 25,
    DBT_INTERNET  = 26,
    DBT_EMAIL     = 27,
    DBT_TREE      = 28,
    DBT_MEDIA     = 29,
    DBT_TEMP      = 80,
    DBT_PATH      = 81,
    DBT_DRIVES    = 82,
    DBT_DESKTOP   = 83,
    DBT_ONLINE_DB = 84,
    DBT_AUTOSAVE  = 85,
    DBT_ARCHIVE   = 86,
    DBT_NETWORK   = 87,
    DBT_NATIONS   = 100, 
    DBT_NUM       = 354
  }



  public enum Side
  {
    WHITE = 0,
    BLACK = 1
  }


 
  /// <summary>
  /// AT_BIGMAX aliases AT_AUDIO (16) and AT_MAX aliases AT_CAPTION (32). AT_GENERIC is 127, the low
  /// seven bits, which makes AT_ANNO_BITS 127 as well. AT_PRE_BIT (128) marks a pre form:
  /// AT_PRETEXT is 2 | 128 = 130, and clearing bit 128 gives back AT_POSTTEXT.
  /// </summary>
  public enum AnnoType // ANNOTATIONHINT
  {
    AT_UNKNOWN       = -1,
    AT_FILEPROLOG    = 0,
    AT_PROLOG        = 1,
    AT_POSTTEXT      = 2,
    AT_SYMBOL        = 3,
    AT_SQUARE_LIST   = 4,
    AT_ARROW_LIST    = 5,
    AT_DIAGRAM       = 6,
    AT_TIME          = 7,
    AT_DATE          = 8,
    AT_TRAINING      = 9,

    AT_BIGMAX        = 16,
    AT_AUDIO         = 16,
    AT_PICTURE       = 17,
    AT_VIDEO         = 18,
    AT_GAME_QUOTATION= 19,
    AT_PAWN_STRUCT   = 20,
    AT_PIECE_PATH    = 21,
    AT_MIDDLEGAME_CLASS=22,
    AT_ENDGAME_CLASS = 23,
    AT_CRITICAL_POS  = 24,
    AT_CORR          = 25,
    AT_STREAM        = 26,
    AT_CHESS_VARIANT = 27,
    AT_MAX           = 32,
    AT_CAPTION       = 32,
    AT_FRITZ_EVAL    = 33,
    AT_MOVE_MEDAL    = 34,
    AT_COLOR         = 35,
    AT_TIME_CONTROL  = 36,
    AT_SYNC          = 37,
    AT_CLOCK         = 42,
    AT_AUDIO_STREAM  = 43,
    AT_GENERIC       = (1 << 7) - 1,
    AT_ANNO_BITS     = AT_ARROW_LIST | AT_SQUARE_LIST | AT_SYMBOL | AT_GENERIC,
    AT_PRE_BIT       = 1 << 7,
    AT_PRETEXT       = AT_POSTTEXT | AT_PRE_BIT,
    AT_PRE_SQUARE_LIST = AT_SQUARE_LIST | AT_PRE_BIT,
    AT_PRE_ARROW_LIST  = AT_ARROW_LIST  | AT_PRE_BIT
    
  }



}
