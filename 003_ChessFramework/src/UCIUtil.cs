using System;
using System.Collections.Generic;
using System.Linq;

namespace ChessFrameWork
{
    /// <summary>
    /// A move as UCI writes it ("e2e4", "e7e8q").
    /// </summary>
    public class LWMove
    {
        readonly string m_strUci;
        public LWMove(string _strUci) { m_strUci = _strUci; }
        public override string ToString() { return m_strUci; }
    }

    /// <summary>
    /// A search request; it has no limits, so it asks for an infinite search.
    /// </summary>
    public class GoCmd
    {
    }

    public class OptionMetaData
    {
        public string Name { get; set; }
        public OptionType Type { get; set; }
        public object Min { get; set; }
        public object Max { get; set; }
        public object Default { get; set; }
        public object[] Select { get; set; }
    }

    /// <summary>
    /// One "info" line; Depth and CurrMoveNumber are -1 and PV is null when the line lacks them.
    /// </summary>
    public class EngineSearchInfo
    {
        public int CurrMoveNumber = -1, Depth = -1, SelDepth, NPS, Eval, MultiPV = 1;
        public LWMove CurrMove;
        public long Nodes;
        public LineEvalType EvalType = LineEvalType.Exact;
        public LWMove[] PV;
        public string DebugString;
    }

    public class BestMoveCmd
    {
        public LWMove Best, Ponder;
    }

    public static class UCIUtil
    {
        /// <summary>
        /// "score mate n" becomes 30000-n (n &gt; 0) or -30000-n, as EngineEvalConst reads it.
        /// </summary>
        public static EngineSearchInfo ParseEngineSearchInfo(string _str)
        {
            var r = new EngineSearchInfo();
            var w = _str.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 1; i < w.Length; i++)
            {
                Func<int> next = () => int.Parse(w[++i]);
                switch (w[i])
                {
                    case "depth": r.Depth = next(); break;
                    case "seldepth": r.SelDepth = next(); break;
                    case "nodes": r.Nodes = long.Parse(w[++i]); break;
                    case "nps": r.NPS = next(); break;
                    case "multipv": r.MultiPV = next(); break;
                    case "currmovenumber": r.CurrMoveNumber = next(); break;
                    case "currmove": r.CurrMove = new LWMove(w[++i]); break;
                    case "cp": r.Eval = next(); break;
                    case "mate": int m = next(); r.Eval = m > 0 ? 30000 - m : -30000 - m; break;
                    case "lowerbound": r.EvalType = LineEvalType.LowerBound; break;
                    case "upperbound": r.EvalType = LineEvalType.UpperBound; break;
                    case "pv": r.PV = w.Skip(i + 1).Select(s => new LWMove(s)).ToArray(); i = w.Length; break;
                    case "string": r.DebugString = string.Join(" ", w.Skip(i + 1)); i = w.Length; break;
                }
            }
            return r;
        }

        public static BestMoveCmd ParseBestMove(string _str)
        {
            var w = _str.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return new BestMoveCmd { Best = w.Length > 1 ? new LWMove(w[1]) : null, Ponder = w.Length > 3 && w[2] == "ponder" ? new LWMove(w[3]) : null };
        }

        /// <summary>
        /// A null or empty FEN means the start position; the first _cntMvs moves follow it.
        /// </summary>
        public static string CreatePosCmd(string _strFEN, LWMove[] _arrMvs, int _cntMvs)
        {
            string s = string.IsNullOrEmpty(_strFEN) ? "position startpos" : "position fen " + _strFEN;
            return _cntMvs > 0 ? s + " moves " + string.Join(" ", _arrMvs.Take(_cntMvs)) : s;
        }

        public static string ToUCIString(GoCmd _cmd)
        {
            return "go infinite";
        }
    }
}
