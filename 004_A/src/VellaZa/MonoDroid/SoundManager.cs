using Android.Content;
using ChessFrameWork;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// The sounds of a game screen: a new game, and the moves as seen from the local side. The
	/// platform's sound output is not rebuilt here, so nothing is heard.
	/// </summary>
	public class SoundManager
	{
		public SoundManager( Context _ctx)
		{
			Enabled = true;
		}

		public bool Enabled { get; set; }

		public void OnNewGame()
		{
		}

		public void SetLocalSide( Side _sd)
		{
		}
	}
}
