/*
 * Runs a UCI chess engine over a pair of streams, turns its text output into listener callbacks,
 * and maps centipawn evaluations to mate counts, glyphs and display text. Init sends uci and reads
 * the handshake on the calling thread, recording the engine's id and option lines until uciok.
 * Prepare starts a background thread that reads every later line, parses info, bestmove and
 * readyok, and dispatches callbacks through the synchronization context when one was given. Quit
 * sends quit, waits for that thread and closes both streams, after which writes are dropped.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using FrameWork;

namespace ChessFrameWork {
    public static class EngineEvalConst {

        /// <summary>
        /// Returns the mate distance for a mate score, e.g. 29995 gives 5 and -29990 gives 10; any
        /// evaluation strictly between -28000 and 28000 gives -1. The sign of the result does not
        /// say which side mates.
        /// </summary>
        public static int GetMovesToMate(int _eval) {
            if (_eval >= MATE_BORDER) {
                return MATE - _eval;
            }

            if (_eval <= MATED_BORDER) {
                return _eval - MATED;
            }

            return -1;
        }

        private const int MATE = 30000;

        /// <summary>
        /// Mate scores lie in the 2000 points below MATE, so 28000 and above count as mate;
        /// MATED_BORDER mirrors this at -28000.
        /// </summary>
        private const int MATE_BORDER = MATE - 100 * 20;

        private const int MATED = -MATE;

        private const int MATED_BORDER = MATED + 100 * 20;

        #region OUTPUT

        /// <summary>
        /// Centipawn bands: 140 and up white wins, 70 to 139 white better, 26 to 69 white slightly
        /// better, -25 to 25 equal, -69 to -26 black slightly better, -139 to -70 black better,
        /// -140 and below black wins. Mate scores fall into the outer bands.
        /// </summary>
        public static String GetEvalGlyphs(int _eval) {
            CBSymbol.PositionEval r;

            if (_eval >= 140) {
                r = CBSymbol.PositionEval.EV_WHITE_WINS;
            }
            else if (_eval >= 70) {
                r = CBSymbol.PositionEval.EV_WHITE_BETTER;
            }
            else if (_eval > 25) {
                r = CBSymbol.PositionEval.EV_WHITE_SLIGHTLY_BETTER;
            }
            else if (_eval >= -25) {
                r = CBSymbol.PositionEval.EV_EQUAL;
            }
            else if (_eval > -70) {
                r = CBSymbol.PositionEval.EV_BLACK_SLIGHTLY_BETTER;
            }
            else if (_eval > -140) {
                r = CBSymbol.PositionEval.EV_BLACK_BETTER;
            }
            else {
                r = CBSymbol.PositionEval.EV_BLACK_WINS;
            }

            return CBSymbol.GetStr((int) r);
        }

        /// <summary>
        /// Mate scores print as the culture's Mate text plus the distance, e.g. 29997 gives Mate in
        /// 3; other values are divided by 100, so -37 prints -0.37 and 150 prints 1.50. A score of
        /// exactly 30000 gives distance 0 and so prints as 300.00.
        /// </summary>
        public static String GetEvalString(int _eval, ChessCulture _cult) {
            int mtm = GetMovesToMate(_eval);
            if (mtm > 0) {
                return string.Format("{0} in {1}", _cult.Mate, mtm);
            }
            else {
                float e = _eval / 100f;
                return e.ToString("####0.00");
            }
        }

        #endregion

    }

    /// <summary>
    /// The reader is shared by Init on the caller's thread and by the loop thread, and listeners
    /// are copied before each notification so a callback can add or remove listeners.
    /// </summary>
    public abstract class UCIEngine : IChessEngine {

        public abstract void ForceQuit();
        private readonly TextWriter writer;
        private readonly TextReader reader;

        /// <summary>
        /// Filled only by HandleOption during Init; the loop thread ignores option lines.
        /// </summary>
        private readonly List<OptionMetaData> options = new List<OptionMetaData>();
        /// <summary>
        /// Last value sent per option, keyed by the lowercased name; options set with a null value
        /// are not recorded.
        /// </summary>
        private readonly Dictionary<String, Object> optMap = new Dictionary<String, Object>();

        private readonly List<IChessEngineListener> listeners = new List<IChessEngineListener>();

        private String strName, strAuthor;

        private Thread threadLoop;

        private readonly SynchronizationContext ctxSync;

        /// <summary>
        /// boolPrepared is set when readyok is handled; boolStopped is set by Quit after the
        /// streams close and turns Write into a no-op; boolQuitting tells the loop that the stream
        /// ending is expected.
        /// </summary>
        private bool boolPrepared, boolStopped, boolQuitting;

        private readonly IChessEngineMeta meta;

        protected UCIEngine(IChessEngineMeta _meta, Stream _stmIn, Stream _stmOut, SynchronizationContext _ctxSync) {
            // The stream from the engine is decoded with the Windows1252 encoding, not the
            // StreamReader default.
            reader = new StreamReader(_stmIn, FrameWork.Windows1252.Instance);
            writer = new StreamWriter(_stmOut);
            ctxSync = _ctxSync;
            meta = _meta;
        }

        /// <summary>
        /// The name is the shortest text between name and type, and min, max and default each take
        /// the single token after their keyword anywhere in the line.
        /// </summary>
        private static readonly Regex REGEX_OPT_NAME = new Regex(@"^option\s+name\s+(?<name>.+?)\s+type\s+(?<type>\S+)");
        private static readonly Regex REGEX_OPT_MIN = new Regex(@"(^|\s+)min\s+(?<min>\S+)");
        private static readonly Regex REGEX_OPT_MAX = new Regex(@"(^|\s+)max\s+(?<max>\S+)");
        private static readonly Regex REGEX_OPT_DEF = new Regex(@"(^|\s+)default\s+(?<default>\S+)");
        /// <summary>
        /// Each var value runs up to the next var keyword or the end of the line, so values may
        /// contain spaces.
        /// </summary>
        private static readonly Regex REGEX_OPT_VAR = new Regex(@"(\s+var\s+(?<var>.+?)(?=\s+var\s|$))+");

        /// <summary>
        /// Each command is flushed at once so the engine receives it without waiting for the buffer
        /// to fill.
        /// </summary>
        private void Write(String _str) {
            if (boolStopped) {
                return;
            }

            Logger.Debug("UCI-ENGINE", "in --> {0}", _str);

            writer.WriteLine(_str);
            writer.Flush();
        }

        public void Stop() {
            Write("stop");
        }

        /// <summary>
        /// boolQuitting is set before writing quit so that no error is reported when the loop then
        /// ends. Join blocks until the loop thread sees end of stream, a quit line or an exception.
        /// </summary>
        public void Quit() {
            boolQuitting = true;
            Write("quit");

            threadLoop?.Join();

            reader.Close();
            writer.Close();
            boolStopped = true;
        }

        /// <summary>
        /// Handshake lines that reach the loop are ignored by HandleLine, so options and the engine
        /// name are only collected when Init ran first.
        /// </summary>
        public void Prepare() {
            threadLoop = new Thread(LoopMethod);
            threadLoop.Start();

            Write("uci");
        }

        /// <summary>
        /// Blocks the calling thread until the engine answers uciok; it reads the same reader as
        /// the loop thread, so it belongs before Prepare.
        /// </summary>
        protected void Init() {
            Write("uci");

            while (true) {
                String line = reader.ReadLineStrict();
                if (!HandlePreLine(line)) {
                    break;
                }
            }
        }

        /// <summary>
        /// Returns false only for uciok, which ends Init. For id name Engine X the prefix is
        /// removed and strName becomes Engine X; id author works the same way, and unrelated lines
        /// keep the handshake going.
        /// </summary>
        private bool HandlePreLine(String _str) {
            String[] parts = _str.Split(' ');
            switch (parts[0]) {
                case "uciok":
                    return false;
                case "id": {
                    switch (parts[1]) {
                        case "author":
                            strAuthor = _str.Replace("id author", "").Trim();
                            break;
                        case "name":
                            strName = _str.Replace("id name", "").Trim();
                            break;
                    }
                    break;
                }
                case "option":
                    return HandleOption(_str);
            }

            return true;
        }

        /// <summary>
        /// Always returns true so the handshake continues, also when a line does not fit the name
        /// and type pattern and is skipped. Example: option name Hash type spin default 16 min 1
        /// max 1024 yields name Hash, type SPIN, Min 1, Max 1024, Default 16.
        /// </summary>
        private bool HandleOption(String _str) {
            Match matches = REGEX_OPT_NAME.Match(_str);

            if (!matches.Success) {
                return true;
            }

            String name = matches.Groups["name"].Value;
            String type = matches.Groups["type"].Value;

            Match minMatches = REGEX_OPT_MIN.Match(_str);
            Match maxMatches = REGEX_OPT_MAX.Match(_str);
            Match defMatches = REGEX_OPT_DEF.Match(_str);

            String minVal = minMatches.Success ? minMatches.Groups["min"].Value : "";
            String maxVal = maxMatches.Success ? maxMatches.Groups["max"].Value : "";
            String defVal = defMatches.Success ? defMatches.Groups["default"].Value : "";

            //
            // TYPE AND BOUNDARIES
            //
            OptionType optType = OptionType.STRING;
            // If the type is unknown or empty, TryParse leaves optType at its default value, so the
            // switch below may not take the STRING branch.
            Enum.TryParse(type, true, out optType);

            Object min = minVal;
            Object max = maxVal;
            Object def = defVal;

            // SPIN turns min, max and default into Int32 values and CHECK turns default into a
            // bool; STRING drops min and max, and any other type keeps the raw strings, which are
            // empty when the keyword is absent.
            switch (optType) {
                case OptionType.SPIN: {
                    int tmpVal = Int32.MinValue;
                    Int32.TryParse(minVal, out tmpVal);
                    min = tmpVal;

                    tmpVal = Int32.MaxValue;
                    Int32.TryParse(maxVal, out tmpVal);
                    max = tmpVal;

                    tmpVal = 0;
                    bool ok = Int32.TryParse(defVal, out tmpVal);
                    def = tmpVal;
                    break;
                }
                case OptionType.CHECK: {
                    bool tmpVal = false;
                    bool ok = bool.TryParse(defVal, out tmpVal);
                    def = tmpVal;
                    break;
                }
                case OptionType.STRING: {
                    min = null;
                    max = null;
                    break;
                }
            }

            //
            // VAR
            //
            List<String> varList = new List<String>();

            // For option name Style type combo default Normal var Solid var Normal var Risky this
            // yields Solid, Normal and Risky in order; a line without var gives an empty Select
            // array.
            Match varMatch = REGEX_OPT_VAR.Match(_str);
            if (varMatch.Success) {
                // The var group captures once for each var entry of the line.
                foreach (Capture cap in varMatch.Groups["var"].Captures) {
                    String s = cap.Value.Trim();
                    varList.Add(s);
                }
            }

            OptionMetaData metaData = new OptionMetaData() {
                Name = name,
                Type = optType,
                Max = max,
                Min = min,
                Default = def,
                Select = varList.Cast<object>().ToArray(),
            };

            options.Add(metaData);

            return true;
        }

        /// <summary>
        /// Prefers the name the engine reported in its id line and falls back to the metadata name
        /// when none was received.
        /// </summary>
        public String Name {
            get {
                String name = strName;
                if (String.IsNullOrEmpty(name)) {
                    name = meta.Name;
                }

                return name;
            }
        }

        /// <summary>
        /// Runs until end of stream, where ReadLineStrict returns null, a quit line, or any
        /// exception while handling a line. Unless Quit started the shutdown, every listener gets
        /// OnErrorAtLoop, called directly on this thread rather than through the synchronization
        /// context.
        /// </summary>
        private void LoopMethod() {
            while (true) {
                String line = reader.ReadLineStrict();
                try {
                    if (!HandleLine(line)) {
                        break;
                    }
                }
                catch (Exception) {
                    break;
                }
            }

            if (!boolQuitting) {
                listeners.ToList().ForEach(OnErrorLoop);
            }
        }

        /// <summary>
        /// Returns false to stop the loop; empty lines are skipped before logging, and lines whose
        /// first word is not quit, readyok, bestmove or info are ignored.
        /// </summary>
        private bool HandleLine(String _str) {
            if (_str == null) {
                return false;
            }

            if (_str.Length == 0) {
                return true;
            }

            Logger.Debug("UCI-ENGINE", String.Format("out <-- {0}", _str));
            String[] parts = _str.Split(' ');
            switch (parts[0]) {
                case "quit":
                    return false;
                case "readyok":
                    OnEngineReady();
                    return true;
                case "bestmove":
                    OnBestMove(_str);
                    return true;
                case "info":
                    OnInfoLine(_str);
                    return true;
                default:
                    return true;
            }
        }

        /// <summary>
        /// Parses on the loop thread, then notifies in the synchronization context. Each callback
        /// fires only when its part is present: a non-negative current move number, a non-negative
        /// depth, a non-empty principal variation passed with its length, or a debug string.
        /// </summary>
        private void OnInfoLine(String _str) {
            EngineSearchInfo data = UCIUtil.ParseEngineSearchInfo(_str);

            Action method = () => {
                if (!listeners.Any()) {
                    return;
                }

                if (data.CurrMoveNumber >= 0) {
                    listeners.ToList().ForEach(l => l.OnCurrMove(this, data.CurrMoveNumber, data.CurrMove));
                }

                if (data.Depth >= 0) {
                    listeners.ToList().ForEach(l => l.OnInfo(this, data.Depth, data.SelDepth, data.Nodes, data.NPS));
                }

                if (data.PV != null) {
                    if (data.PV.Any()) {
                        listeners.ToList().ForEach(l => l.OnLine(this, data.Depth, data.SelDepth, data.EvalType, false, data.Eval, data.MultiPV, data.PV, data.PV.Length));
                    }
                }

                if (!String.IsNullOrEmpty(data.DebugString)) {
                    listeners.ToList().ForEach(l => l.OnDebugString(this, data.DebugString));
                }
            };

            HandleInSyncContext(method);
        }

        /// <summary>
        /// Calculating is cleared inside the dispatched action, so with a synchronization context
        /// it stays true until the posted action runs.
        /// </summary>
        private void OnBestMove(String _str) {
            BestMoveCmd cmd = UCIUtil.ParseBestMove(_str);

            Action method = () => {
                boolCalculating = false;
                if (!listeners.Any()) {
                    return;
                }

                listeners.ToList().ForEach(l => l.OnBestMove(this, cmd.Best, cmd.Ponder));
            };

            HandleInSyncContext(method);
        }

        /// <summary>
        /// Post queues the action, so listeners run later on the context's thread; without a
        /// context they run at once on the caller, which is the loop thread here.
        /// </summary>
        private void HandleInSyncContext(Action _method) {
            if (ctxSync != null) {
                ctxSync.Post((_obj) => _method(), null);
            }
            else {
                _method();
            }
        }

        /// <summary>
        /// Prepared is set before listeners are told, so OnReady handlers already see it as true.
        /// </summary>
        private void OnEngineReady() {
            Action method = () => {
                boolPrepared = true;
                if (listeners.Any()) {
                    foreach (IChessEngineListener l in listeners.ToArray()) {
                        l.OnReady(this);
                    }
                }
            };

            HandleInSyncContext(method);
        }

        /// <summary>
        /// Returns a copy, so callers cannot change the recorded list.
        /// </summary>
        public OptionMetaData[] Options {
            get { return options.ToArray(); }
        }

        /// <summary>
        /// SetOption("Hash", 64) sends setoption name Hash value 64; a null value sends the bare
        /// form that UCI uses for button options.
        /// </summary>
        public void SetOption(String _strName, Object _oVal) {
            if (_oVal != null) {
                Write(String.Format("setoption name {0} value {1}", _strName, _oVal));
                optMap[_strName.ToLowerInvariant()] = _oVal;
            }
            else {
                Write(String.Format("setoption name {0}", _strName));
            }
        }

        /// <summary>
        /// Calculating becomes true before the commands go out, and the position is sent before go
        /// because the engine searches the last position it received.
        /// </summary>
        public void Go(String _strFEN, LWMove[] _arrMvs, int _cntMvs, GoCmd _cmd) {
            boolCalculating = true;
            String cmdPos = UCIUtil.CreatePosCmd(_strFEN, _arrMvs, _cntMvs);
            String strGo = UCIUtil.ToUCIString(_cmd);

            Write(cmdPos);
            Write(strGo);
        }

        public bool Prepared {
            get { return boolPrepared; }
        }

        private bool boolCalculating;

        public bool Calculating {
            get { return boolCalculating; }
        }

        /// <summary>
        /// True only after Quit has closed both streams.
        /// </summary>
        public bool Quitted {
            get { return boolStopped; }
        }

        public IChessEngineMeta Meta {
            get { return meta; }
        }

        public void AddListener(IChessEngineListener _lstnr) {
            listeners.Add(_lstnr);
        }

        public void RemoveListener(IChessEngineListener _lstnr) {
            listeners.Remove(_lstnr);
        }

        private void OnErrorLoop(IChessEngineListener l) {
            l.OnErrorAtLoop(this);
        }
    }

}
