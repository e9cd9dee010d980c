namespace VellaZa.MonoDroid.Utils
{
	public static class ChessAppInst
	{
		/// <summary>
		/// The running application, set when it is made.
		/// </summary>
		public static ChessApplication Current { get; internal set; }
	}
}
