namespace VellaZa.MonoDroid
{
	/// <summary>
	/// The fragment of one game: LoadData hands the controller's game to its views.
	/// </summary>
	public abstract class GameFragment : BoardGameFragment
	{
		/// <summary>
		/// Whether the user may edit the game's header here.
		/// </summary>
		protected virtual bool CanEditHeader
		{
			get { return true; }
		}

		protected override void LoadData()
		{
			base.LoadData();
			// Setting the descriptor again hands it to every view.
			DBGameController.GameDescriptor = DBGameController.GameDescriptor;
		}
	}
}
