using System.Collections.Generic;
using System.Linq;
using ChessFrameWork;
using MelraVia.Schema;

namespace MelraVia
{
	public partial class CB1Database
	{
		/// <summary>
		/// Headers in the order of the ids; an id with no game is skipped.
		/// </summary>
		public CHeader[] LoadHeaders(IEnumerable<int> _enuInx)
		{
			return _enuInx.Select(_id => m_cnnSync.Find<DBGame>(_id)).Where(_g => _g != null).Select(_g => _g.Game.Header).ToArray();
		}

		/// <summary>
		/// Deleting an item deletes its game and the game's position rows (foreign keys cascade).
		/// </summary>
		public void DeleteGames(IEnumerable<int> _arrInx)
		{
			m_cnnSync.RunInTransaction(() =>
			{
				foreach (int id in _arrInx)
					m_cnnSync.Delete<DBItem>(id);
			});
		}
	}
}
