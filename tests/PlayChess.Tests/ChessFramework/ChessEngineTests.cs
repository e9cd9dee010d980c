/*
 * Checks the UCI engine client: the startup handshake read into a name and option metadata, a
 * strict line reader that takes CR LF as one line end, and best-move notification that holds when
 * a listener removes itself. TextEngine feeds fixed output from a memory stream and sends its
 * writes to a stream nothing reads. Listener counts best moves and sets Ended when the read loop
 * reports an error, which the test waits on as the sign that the loop has stopped after the fixed
 * text.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using ChessFrameWork;
using Xunit;

namespace PlayChess.Tests.ChessFramework
{
	public class ChessEngineTests
	{
		/// <summary>
		/// An engine whose output is the given text; what it is sent is dropped.
		/// </summary>
		class TextEngine : UCIEngine
		{
			public TextEngine(string _strOut) : base(null, new MemoryStream(Encoding.ASCII.GetBytes(_strOut)), new MemoryStream(), null) { }
			public override void ForceQuit() { }
			/// <summary>
			/// Runs Init directly, so the handshake is read on the test thread before the
			/// assertions.
			/// </summary>
			public void ReadStartup() { Init(); }
		}

		class Listener : IChessEngineListener
		{
			/// <summary>
			/// Defaults to doing nothing, so a listener without a hook only counts.
			/// </summary>
			public Action<IChessEngine> BestMove = e => { };
			public int BestMoves;
			public readonly ManualResetEventSlim Ended = new ManualResetEventSlim();
			public void OnReady(IChessEngine _sender) { }
			public void OnBestMove(IChessEngine _sender, LWMove _mvBest, LWMove _mvPonder) { BestMoves++; BestMove(_sender); }
			public void OnInfo(IChessEngine _sender, int _depth, int _seldepth, long _nodes, int _nps) { }
			public void OnLine(IChessEngine _sender, int _depth, int _seldepth, LineEvalType _type, bool _bMateIn, int _eval, int _num, LWMove[] _arrMvs, int _cntMvs) { }
			public void OnCurrMove(IChessEngine _sender, int _num, LWMove _mv) { }
			public void OnDebugString(IChessEngine _sender, string _strDebug) { }
			public void OnErrorAtLoop(IChessEngine _sender) { Ended.Set(); }
		}

		[Fact]
		public void StartupRecordsTheEnginesOptions()
		{
			TextEngine eng = new TextEngine("id name Tester\n"
				+ "option name Hash type spin default 16 min 1 max 1024\n"
				+ "option name Ponder type check default true\n"
				+ "option name Play Style type combo default Normal var Solid var Normal var Risky\n"
				+ "uciok\n");
			eng.ReadStartup();
			Assert.Equal("Tester", eng.Name);
			OptionMetaData[] opts = eng.Options;
			// Options keep the order in which the engine printed them, including a name that
			// contains a space.
			Assert.Equal(new[] { "Hash", "Ponder", "Play Style" }, opts.Select(o => o.Name));
			Assert.Equal(new[] { OptionType.SPIN, OptionType.CHECK, OptionType.COMBO }, opts.Select(o => o.Type));
			// Min, max and default are compared as boxed ints, so the spin values must be parsed
			// to numbers, not kept as text.
			Assert.Equal(new object[] { 1, 1024, 16 }, new[] { opts[0].Min, opts[0].Max, opts[0].Default });
			Assert.Equal(true, opts[1].Default);
			Assert.Equal("Normal", opts[2].Default);
			// The combo's var entries are kept in the printed order, as are its default and type.
			Assert.Equal(new object[] { "Solid", "Normal", "Risky" }, opts[2].Select);
		}

		[Fact]
		public void ReadLineStrictTakesCarriageReturnLineFeedAsOneLineEnd()
		{
			// The strict reader is reached by reflection and called as a static method with the
			// reader as its only argument.
			var read = typeof(UCIEngine).Assembly.GetType("ChessFrameWork.TextReaderExtensions").GetMethod("ReadLineStrict");
			StringReader rd = new StringReader("uciok\r\nreadyok\r\n");
			Assert.Equal("uciok", read.Invoke(null, new object[] { rd }));
			Assert.Equal("readyok", read.Invoke(null, new object[] { rd }));
			// Null marks the end of input once both lines are taken.
			Assert.Null(read.Invoke(null, new object[] { rd }));
		}

		[Fact]
		public void AListenerRemovingItselfOnABestMoveLeavesTheOthersTheirCall()
		{
			TextEngine eng = new TextEngine("bestmove e2e4\n");
			Listener first = new Listener(), second = new Listener();
			// The first listener removes itself from inside its own callback while the engine is
			// still notifying listeners.
			first.BestMove = e => e.RemoveListener(first);
			eng.AddListener(first);
			eng.AddListener(second);
			// Prepare starts the read loop; the bestmove line calls both listeners, and the end of
			// the text ends the loop through OnErrorAtLoop.
			eng.Prepare();
			// The wait is capped at 5 seconds; the count then shows that second got exactly one
			// call despite the removal.
			Assert.True(second.Ended.Wait(5000));
			Assert.Equal(1, second.BestMoves);
		}
	}
}
