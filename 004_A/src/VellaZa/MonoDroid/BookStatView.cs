using Android.Content;
using Android.Util;
using Android.Views;
using ChessFrameWork;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// The bar of a move's results: wins, draws and losses of its games, in ContentDescription as
	/// "+3 =1 -2 (6)".
	/// </summary>
	public class BookStatView : View
	{
		BookMoveInfo m_info;

		public BookStatView( Context _ctx) : base( _ctx)
		{
		}

		public BookStatView( Context _ctx, IAttributeSet _attrs) : base( _ctx, _attrs)
		{
		}

		public BookMoveInfo BookMoveInfo
		{
			get { return m_info; }
			set
			{
				m_info = value;
				ContentDescription = m_info == null ? null : "+" + m_info.Wins + " =" + m_info.Draws + " -" + m_info.Loses + " (" + m_info.Games + ")";
			}
		}
	}
}
