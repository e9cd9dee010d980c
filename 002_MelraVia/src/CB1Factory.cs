/*
 * Opens chess databases over SQLite: open flags come from the read-only and create arguments, a
 * config is defaulted if absent, its ReadOnly is overwritten to match, and both go to CB1Database.
 * The Begin/End pair runs the same path through AsyncImpl.
 */
using System;
using SQLite;
using ChessFrameWork;
using FrameWork;

namespace MelraVia
{
	using Config=CB1Config;
	public class CB1Factory : IAsyncChessDatabaseFactory
	{
		public IChessDatabase Factory(string _strName,bool _bReadOnly,bool _bCreate)
		{
			return Factory(_strName,_bReadOnly,_bCreate,null);
		}
		public static IChessDatabase Factory(string _strName,bool _bReadOnly,bool _bCreate,Config _cfg)
		{
			var flags = (SQLiteOpenFlags)0;
			if (_bReadOnly)
				flags |= SQLiteOpenFlags.ReadOnly;
			else
			{
				flags |= SQLiteOpenFlags.ReadWrite;
				// Create is only added in read-write mode, so read-only opens never create the
				// file.
				if (_bCreate)
					flags |= SQLiteOpenFlags.Create;
			}
			flags |= SQLiteOpenFlags.FullMutex;
			_cfg = _cfg ?? new Config();
			_cfg.ReadOnly = _bReadOnly;
			return new CB1Database(new SQLiteConnectionWithLock(new SQLiteConnectionString(_strName,
				flags,true)),_cfg);
		}

		public IAsyncResult BeginFactory(string _strName, bool _bReadOnly, bool _bCreate, AsyncCallback _cb, object _oCtx)
		{
			return AsyncImpl.BeginAsyncInvoke<IChessDatabase>(()=>Factory(_strName,_bReadOnly,_bCreate),_cb,_oCtx);
		}

		public IChessDatabase EndFactory(IAsyncResult _ar)
		{
			return AsyncImpl.EndAsyncInvoke<IChessDatabase>(_ar);
		}
	}
}
