using ChessFrameWork;
using MelraVia;

namespace VellaZa.MonoDroid
{
	public static class DBManager
	{
		/// <summary>
		/// Opens the game database at the path, as a CB1 (SQLite) database, creating it when asked.
		/// </summary>
		public static IChessDatabase Open( string _strPath, bool _bReadOnly, bool _bCreate)
		{
			return new CB1Factory().Factory( _strPath, _bReadOnly, _bCreate);
		}
	}
}
