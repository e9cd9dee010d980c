using System;
using System.Diagnostics;
using Android.Content;
using Android.Util;
using Android.Views;
using ChessFrameWork;
using ChessFrameWork.UIControllers;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// Both clocks of the game: each side starts with the clock's start time, loses the time
	/// noted on each of its moves and gains the increment after it. Once started, and until the
	/// game has a result (which stops it), the side to move counts down on the UI looper from its
	/// last move; OnTimeOverstepped is raised once when that reaches zero. SetWait holds the clocks
	/// before the start.
	/// ContentDescription holds both times as m:ss, the running one marked with a star:
	/// "W 4:59* B 5:00".
	/// </summary>
	public class ClockView : View, IClockView
	{
		GameDescriptor m_gd;
		bool m_bStarted;
		readonly Stopwatch m_swMove = new Stopwatch();	// since the last move or the start
		int m_nPlies = -1;	// plies of the line when m_swMove began
		bool m_bOverstepped;	// raised for this move already
		bool m_bTicking;

		public ClockView( Context _ctx) : base( _ctx)
		{
		}

		public ClockView( Context _ctx, IAttributeSet _attrs) : base( _ctx, _attrs)
		{
		}

		public event EventHandler OnTimeOverstepped;

		public GameDescriptor GameDescriptor
		{
			set
			{
				m_gd = value;
				if ( m_gd != null && m_gd.Count() != m_nPlies)
					NewMove();
				Refresh();
			}
		}

		public void SetWait()
		{
			m_bStarted = false;
			m_swMove.Reset();
			Refresh();
		}

		public void Start()
		{
			m_bStarted = true;
			NewMove();
			Refresh();
		}

		void NewMove()
		{
			m_nPlies = m_gd == null ? -1 : m_gd.Count();
			if ( m_bStarted)
				m_swMove.Restart();
			else
				m_swMove.Reset();
			m_bOverstepped = false;
		}

		void Tick()
		{
			m_bTicking = false;
			Refresh();
		}

		void Refresh()
		{
			ClockParams cp = m_gd == null ? null : m_gd.Game.ClockParams;
			if ( cp == null || !cp.IsDefined)
			{
				ContentDescription = "W -:-- B -:--";
				return;
			}
			long[] anTimes = { cp.StartTicks, cp.StartTicks };
			int nSide = (int) m_gd.Game.Moves.GetStartPosition().GetPosition().SideToMove;
			for ( int i = 0; i < m_gd.Count(); i++, nSide ^= 1)
			{
				CBAnnotation anno = m_gd.GetMove( i).Anno;
				if ( anno != null && anno.HasTime())
					anTimes[nSide] -= anno.GetTime() * 10;
				anTimes[nSide] += cp.IncTicks;
			}
			bool bRun = m_bStarted && !m_gd.Game.Result.Finished();
			if ( !bRun)
				m_swMove.Stop();
			anTimes[nSide] -= m_swMove.ElapsedMilliseconds;
			ContentDescription = "W " + Show( anTimes[0]) + (bRun && nSide == 0 ? "*" : "")
				+ " B " + Show( anTimes[1]) + (bRun && nSide == 1 ? "*" : "");
			if ( !bRun)
				return;
			long nLeft = anTimes[nSide];
			if ( nLeft <= 0)
			{
				if ( !m_bOverstepped)
				{
					m_bOverstepped = true;
					if ( OnTimeOverstepped != null)
						OnTimeOverstepped( this, EventArgs.Empty);
				}
				return;
			}
			if ( m_bTicking)
				return;
			// Next when the shown second changes.
			m_bTicking = true;
			long nDelay = nLeft % 1000;
			PostDelayed( Tick, nDelay == 0 ? 1000 : nDelay);
		}

		/// <summary>
		/// m:ss of the milliseconds, whole seconds rounded up, never below 0:00.
		/// </summary>
		static string Show( long _nMs)
		{
			long s = Math.Max( 0, (_nMs + 999) / 1000);
			return s / 60 + ":" + (s % 60).ToString( "00");
		}
	}
}
