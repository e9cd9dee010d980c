using Android.Content;
using Android.Support.V7.App;
using ChessFrameWork;
using ChessFrameWork.UIControllers;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// Shows the players of the game in the action bar: "White - Black".
	/// </summary>
	public class HeaderTitle : IGameView
	{
		readonly ActionBar m_bar;

		public HeaderTitle( Context _ctx, ActionBar _bar)
		{
			m_bar = _bar;
		}

		public GameDescriptor GameDescriptor
		{
			set
			{
				CHeader hdr = value.Game.Header;
				m_bar.Title = hdr.White + " - " + hdr.Black;
			}
		}
	}
}
