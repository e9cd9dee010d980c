/*
 * Stores chess games in an SQLite database through a locked connection and answers header, keyword
 * and filtered searches over them. Construction sets the page size and foreign keys, runs the
 * migrations, and only then prepares the MIN/MAX id commands. Appending a game resolves or creates
 * its player and event rows. It then inserts a usage item whose id becomes the game id, records
 * the main-line positions and trims the oldest items when a size cap is set. Searches turn a
 * filter into SQL through a small query builder that collects joined tables, conditions and their
 * parameters in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using ChessFrameWork;
using MelraVia.SQLGen;
using FrameWork;
using SQLite;
using MelraVia.Schema;

namespace MelraVia
{
	public partial class CB1Database : IChessDatabase, IDisposable, ISearchableChessDatabase, IUpdatableChessDatabase, ICatalogChessDatabase
	{
		#region Construction
		/// <summary>
		/// Uses a default CB1Config, so page size, read-only mode, size limit and the other
		/// settings take its defaults.
		/// </summary>
		public CB1Database(SQLiteConnectionWithLock _cnnSync)
			: this(_cnnSync, new CB1Config())
		{
		}
		int VERSION = 1;

		/// <summary>
		/// Number of ? placeholders in SELECT_KEYWORDS, six, one per UNION ALL branch. It is
		/// derived from the query text, so adding or removing a branch keeps the argument count
		/// that GetKeywords passes in step.
		/// </summary>
		readonly int COUNT_PARAMS_KEYWORDS = Regex.Matches(SELECT_KEYWORDS, @"\?").Count;
		/// <summary>
		/// Schema setup and migrations run first; the connection's table change events are
		/// forwarded through TableChanged only from then on, and the MIN/MAX commands built here
		/// are reused by MinId and MaxId.
		/// </summary>
		public CB1Database(SQLiteConnectionWithLock _cnnSync, CB1Config _cb1)
		{
			m_cfg=_cb1;
			m_cnnSync = _cnnSync;
			InitSchema();
			m_cnnSync.TableChanged+=CnnSyncOnTableChanged;
			m_cmdMinId=m_cnnSync.CreateCommand("SELECT MIN(id) FROM games");
			m_cmdMaxId=m_cnnSync.CreateCommand("SELECT MAX(id) FROM games");
		}

        #region Init DB & migration
        int UserVersion
        {
            get
            {
                return m_cnnSync.ExecuteScalar<int>("PRAGMA user_version");
            }
            set
            {
                m_cnnSync.Execute(string.Format("PRAGMA user_version={0}", value));
            }
        }
		/// <summary>
		/// Page size and foreign key enforcement are set before any migration touches the tables.
		/// </summary>
		private void InitSchema()
		{
			InitDB();
			ExecMigrations();
		}

		/// <summary>
		/// Migrations run in a partial order. Those marked Once are recorded by name after Up has
		/// run and are skipped when already recorded; all others run on every open.
		/// </summary>
		private void ExecMigrations()
		{
			// Creates the table that records applied Once migrations, if absent, before the loop
			// queries it.
			m_cnnSync.CreateTable<Schema.Migration>();
            var lst = Upgrader.GetMigrations(Assembly.GetExecutingAssembly()).ToList();
            // Orders the migrations by MigrationComparer before any of them runs.
            lst = SortUtil.PartialOrderBy(lst, _m => _m, new MigrationComparer()).ToList() ;
		    foreach (var migr in lst)
		    {
			    if (migr.Once)
				{
					if (m_cnnSync.Table<Schema.Migration>().FirstOrDefault(_m => _m.Name == migr.Name) != null)
						continue;
				}
				// A Once migration's name is recorded only after Up returns, so a failing Up
				// leaves it unrecorded and it runs again on the next open.
				migr.Up(m_cnnSync, m_cfg);
				if (migr.Once)
					m_cnnSync.Insert(new Schema.Migration { Name = migr.Name });
		    }
		    // A read-only database never has user_version written; otherwise Math.Max keeps a
		    // higher stored value, e.g. stored 3 with VERSION 1 stays 3, while stored 0 becomes 1.
		    if (!m_cfg.ReadOnly)
		        UserVersion=Math.Max(UserVersion,VERSION);
		}
		private void InitDB()
		{
			// A PageSize of zero or less leaves the file's page size as it is.
			if (m_cfg.PageSize > 0)
			{
			    int page_size = m_cnnSync.ExecuteScalar<int>("PRAGMA page_size");
			    if (page_size != m_cfg.PageSize)
			    {
			        m_cnnSync.Execute(String.Format("PRAGMA page_size={0}", m_cfg.PageSize));
			        m_cnnSync.Execute("VACUUM"); // must be done, as page_size change isnt applied to existing tables
			        m_cnnSync.ExecuteScalar<int>("PRAGMA page_size");
			    }
			}
		    m_cnnSync.Execute("PRAGMA foreign_keys=1");
		}
		#endregion

		/// <summary>
		/// Relays the connection's table change notifications to TableChanged subscribers;
		/// CheckOverflow also calls it directly to report the deletions made by its raw SQL.
		/// </summary>
		private void CnnSyncOnTableChanged(object _sender, NotifyTableChangedEventArgs _notifyTableChangedEventArgs)
		{
			if (TableChanged != null)
				TableChanged(_sender, _notifyTableChangedEventArgs);
		}

		/// <summary>
		/// Same as Close, including the optional VACUUM.
		/// </summary>
		public void Dispose()
		{
			Close();
		}
		#endregion

		#region properties
		internal event EventHandler<NotifyTableChangedEventArgs> TableChanged;

		#region IChessDatabase Members

		public DBFormat Format { get { return DBFormat.DBF_CBONE; } }
		/// <summary>
		/// FakePath and FakeName, when set, replace the real file path and the name derived from
		/// it.
		/// </summary>
		public string Path { get { return m_cfg.FakePath ?? m_cnnSync.DatabasePath; } }

		public string Name { get { return m_cfg.FakeName ?? System.IO.Path.GetFileNameWithoutExtension(Path); } }

		public DBType ContentType { get; private set; }
		/// <summary>
		/// Reads the DBGame row by primary key; sqlite-net's Get throws when no row has that id.
		/// </summary>
		public CBGame LoadGame(int _inx)
		{
            return m_cnnSync.Get<DBGame>(_inx).Game;
		}


		/// <summary>
		/// SingleOrDefault yields null when no header comes back and throws if more than one does.
		/// </summary>
		public CHeader LoadHeader(int _inx)
		{
			return LoadHeaders(new[]{_inx}).SingleOrDefault();
		}

		public CBGame[] LoadGamesRange(int _inxStart, int _cnt)
		{
			throw new NotImplementedException();
		}

		public CHeader[] LoadHeadersRange(int _inxStart, int _cnt)
		{
			throw new NotImplementedException();
		}

		public CBGame[] LoadGames(IEnumerable<int> _enuInx)
		{
			throw new NotImplementedException();
		}

		public int Count
		{
			get
			{
				// Counts rows of the DBGame table, not of the items table.
				return m_cnnSync.Table<DBGame>().Count();
			}
		}
		public bool ReadOnly
		{
			get { return m_cfg.ReadOnly; }
		}

		/// <summary>
		/// The optional VACUUM runs while the connection is still open, just before it is closed.
		/// </summary>
		public void Close()
		{
		    if (m_cfg.VacuumOnClose)
                m_cnnSync.Execute("VACUUM");
			m_cnnSync.Close();
		}

		/// <summary>
		/// Game ids are ids of rows inserted into the items table, so deleting other games does not
		/// renumber them.
		/// </summary>
		public bool StableIds { get { return true; } }
		#endregion

		#endregion properties

		internal SQLiteConnectionWithLock Connection { get { return m_cnnSync; } }

		internal CB1Config Config { get { return m_cfg; } }

		/// <summary>
		/// Each read runs the prepared MIN/MAX query again, so the value reflects the current games
		/// table.
		/// </summary>
		internal int MaxId { get { return m_cmdMaxId.ExecuteScalar<int>(); } }
		internal int MinId { get { return m_cmdMinId.ExecuteScalar<int>(); } }

		#region IUpdatableChessDatabase implementation
		public IEnumerable<string> GetPlayers(string _strPrefix, int _cntLimit)
		{
			throw new NotImplementedException();
		}

		public IEnumerable<string> GetEvents(string _strPrefix, int _cntLimit)
		{
			throw new NotImplementedException();
		}

		public IEnumerable<string> GetSites(string _strPrefix, int _cntLimit)
		{
			throw new NotImplementedException();
		}
        #endregion

        #region IChessDatabase implementation
        public int MinimalLength
        {
            get { return 1; }
        }

        /// <summary>
        /// UNION ALL keeps every (key, cnt) row for the sum, so the same name with the same count
        /// in two columns is counted in each.
        /// </summary>
        const string SELECT_KEYWORDS = @"SELECT key, SUM(cnt) 
FROM(
SELECT event as key, COUNT(*) as cnt FROM vgames WHERE event LIKE ? GROUP BY event
UNION ALL
SELECT site as key, COUNT(*) as cnt FROM vgames WHERE site LIKE ? GROUP BY site
UNION ALL
SELECT whfirst as key, COUNT(*) as cnt FROM vgames WHERE whfirst LIKE ? GROUP BY whfirst
UNION ALL
SELECT whlast as key, COUNT(*) as cnt FROM vgames WHERE whlast LIKE ? GROUP BY whlast
UNION ALL
SELECT blfirst as key, COUNT(*) as cnt FROM vgames WHERE blfirst LIKE ? GROUP BY blfirst
UNION ALL
SELECT bllast as key, COUNT(*) as cnt FROM vgames WHERE bllast LIKE ? GROUP BY bllast
)
GROUP BY key
ORDER BY 2 DESC
LIMIT {0}";
        /// <summary>
        /// The limit is formatted into the SQL text, while the prefix plus % is bound to all six
        /// LIKE placeholders; e.g. prefix "Ka" with limit 10 returns up to ten event, site or
        /// player names starting with "Ka", highest combined game count first.
        /// </summary>
        public IEnumerable<string> GetKeywords(string _strPrefix, int _cntLimit)
        {
            string cmd = string.Format(SELECT_KEYWORDS, _cntLimit);
            return m_cnnSync.Query<KeyWordModel>(cmd, Enumerable.Repeat(_strPrefix + "%", COUNT_PARAMS_KEYWORDS).ToArray()).Select(_k => _k.Key);
        }
        #endregion

        #region IUpdatableChessDatabase implementation

        /// <summary>
        /// Delegates to DeleteGames with a one-element array.
        /// </summary>
        public void DeleteGame(int _inx)
		{
			DeleteGames(new[] { _inx });
		}

		/// <summary>
		/// Runs as one transaction, so a failure in any step rolls back the usage update, the game
		/// row and the position rows together.
		/// </summary>
		public void ReplaceGame(CBGame _gm, int _inx)
		{
			m_cnnSync.RunInTransaction(() =>
			{
				// update last access time
				var item = new DBItem { Id = _inx, Type = DBItemType.GAME, LastUsage = DateTimeUtil.EPOCHTime };
				// Refreshes LastUsage so that CheckOverflow counts this game among the recently
				// used ones.
				m_cnnSync.Update(item);
				// Keeps the same id; InitDBGame may insert new player or event rows for the new
				// header.
				var dbgame = InitDBGame(_inx, _gm);
				m_cnnSync.Update(dbgame);
				// delete old game positions

				m_cnnSync.Table<DBGamesPosition>().Delete(_pos => _pos.GameId == _inx);
				InsertPositions(_inx, _gm);
			});
		}

		public void ReplaceHeader(CHeader _hdr, int _inx)
		{
			throw new NotImplementedException();
		}


		/// <summary>
		/// Events are matched on place, title and integer date together; any difference, such as
		/// another date, creates a new event row whose Id is filled in by Insert.
		/// </summary>
		int GetOrCreateEvent(CBTournament _event)
		{
			int dt = _event.Date.GetDate();
			var evt = m_cnnSync.Table<DBEvent>().FirstOrDefault(_e => _e.Site == _event.Place && _e.Title == _event.Title && _e._Date == dt);
			if (evt != null)
				return evt.Id;
			// create
			var itm = new DBEvent { Tournament = _event };
			m_cnnSync.Insert(itm);
			return itm.Id;
		}
		/// <summary>
		/// append game to database
		/// </summary>
		/// <param name="_gm"></param>
		/// <returns>inx for game</returns>
		public int AppendGame(CBGame _gm)
		{
			int idRes = 0;
			// Building the row first resolves or creates the player and event ids that both the
			// duplicate lookup and the insert need; these rows are created even when an existing
			// game is reused.
			DBGame itmGame=InitDBGame(0,_gm);
			if (m_cfg.ReuseExistingGames)
			{
				int gh = itmGame.GameHash;
				var old = m_cnnSync.Table<DBGame>().FirstOrDefault(_g => _g.GameHash == gh);
			    // The fallback match requires the same player ids, event id, both Elos and round,
			    // and a stored result field of -1.
			    if (old == null)
			    {
					// there is slight chance that GameHash differs => we don't modify hash. Just check all these refs explicitly
			        old = m_cnnSync.Table<DBGame>().FirstOrDefault(_g => _g.WhiteId == itmGame.WhiteId && _g.BlackId == itmGame.BlackId &&
			                                                             _g.EventId == itmGame.EventId &&
			                                                             _g.WhiteElo == itmGame.WhiteElo && _g.BlackElo == itmGame.BlackElo &&
			                                                             _g.Round == itmGame.Round && _g._Result == -1
			            );
			    }
				// A matching game is overwritten in place and keeps its id, so appending the same
				// game twice leaves one row.
				if (old != null)
				{
					idRes = old.Id;
					ReplaceGame(_gm, idRes);
					return idRes;
				}
			}
			// Item insert, game insert, positions and trimming share one transaction; the DBItem
			// insert supplies the id that the game row and its positions then use.
			m_cnnSync.RunInTransaction(()=>
				{
					var itmIdx = new DBItem { Type = DBItemType.GAME, LastUsage = DateTimeUtil.EPOCHTime };
					m_cnnSync.Insert(itmIdx);
					idRes = itmIdx.Id;
					itmGame.Id = idRes;
					m_cnnSync.Insert(itmGame);
					InsertPositions(idRes, _gm);
					// Trimming inside the transaction means a rollback also undoes its deletions.
					CheckOverflow();
				});
			return idRes;
		}

		/// <summary>
		/// Maps header fields onto a DBGame row; _id is 0 for a new game and AppendGame later
		/// replaces it with the item id.
		/// </summary>
		private DBGame InitDBGame(int _id, CBGame _gm)
		{
			CHeader h = _gm.Header;

			return new DBGame
			{
				Id = _id,
				Game = _gm,
				WhiteId = GetOrCreatePlayer(h.WhitePlayer),
				BlackId = GetOrCreatePlayer(h.BlackPlayer),
				WhiteElo = h.WhElo,
				BlackElo = h.BlElo,
				EventId = GetOrCreateEvent(h.Tournament),
				Round = h.RoundString,
				Date = h.Date,
				Result = h.Result,
				ECO = h.ECOCode
			};
		}

		/// <summary>
		/// Players are identified only by exact first and last name; other CBPlayer fields are not
		/// compared, so the first stored row with that name is used.
		/// </summary>
		private int GetOrCreatePlayer(CBPlayer _player)
		{
			var player=m_cnnSync.Table<DBPlayer>().FirstOrDefault(_p => _p.FirstName == _player.FirstName && _p.LastName==_player.LastName);
			if (player != null)
				return player.Id;
			// create
			var itm = new DBPlayer {Player=_player};
			m_cnnSync.Insert(itm);
			return itm.Id;
		}

		/// <summary>
		/// Creating DBPosition first yields the stored encoding and hash, and the lookup on both
		/// means each distinct position is stored once and shared by every game that reaches it.
		/// </summary>
		private int GetOrCreatePosition(ChessPosition _pos)
		{
			var itm = new DBPosition { Position = _pos };
			var found = m_cnnSync.Table<DBPosition>().FirstOrDefault(_p => _p._Position == itm._Position && _p.PosHash == itm.PosHash);
			if (found != null)
				return found.Id;
            // create
			m_cnnSync.Insert(itm);
			return itm.Id;
		}


		/// <summary>
		/// A MaxDatabaseSize of zero or less disables trimming. Otherwise DELETE_OVERFLOW keeps the
		/// newest items by LastUsage, and a Delete notification for the items table is raised here
		/// directly after the raw SQL.
		/// </summary>
		private void CheckOverflow()
		{
			if (m_cfg.MaxDatabaseSize > 0)
			{
			    m_cnnSync.Execute(DELETE_OVERFLOW, m_cfg.MaxDatabaseSize);
			    CnnSyncOnTableChanged(m_cnnSync, new NotifyTableChangedEventArgs(m_cnnSync.GetMapping(typeof (DBItem)),
				    NotifyTableChangedAction.Delete));
			}
		}

		/// <summary>
		/// Replays the main line from the game's start position and links each resulting position
		/// to the game with a 1-based move number; the start position itself is not recorded. When
		/// the ECO classifier matches, the cap becomes discr plus EcoPlus instead of MaxMoves, e.g.
		/// discr 8 and EcoPlus 4 index twelve positions.
		/// </summary>
		private void InsertPositions(int _idRes, CBGame _gm)		    
		{
			int move = 0;
			var pos = new ChessPosition(_gm.Moves.GetStartPosition().Position);
			var branch = _gm.Moves.MainLine;
			int maxMoves = this.m_cfg.PositionIndex.MaxMoves;
			ushort ecoSub6 = 0;
			int discr = 0;
			if (EcoClass.Instance.Classify(_gm, out ecoSub6, out discr))
			    maxMoves = discr+ this.m_cfg.PositionIndex.EcoPlus;
			foreach (var mv in branch)
			{
				pos.Execute(mv);
				move++;
				int idPos = GetOrCreatePosition(pos);
				m_cnnSync.Insert(new DBGamesPosition
				{
					GameId = _idRes,
					PositionId = idPos,
					MoveNumber = move
				});
                // Checked after the insert, so a cap of zero or less still records the first
                // position; a line shorter than the cap is indexed in full.
                if (move >= maxMoves)
                    break;
			}
		}
		#endregion

		#region ISearchableChessDatabase implementation

	    /// <summary>
	    /// CreateCommand binds the named parameters in argument order: PosHash first, then the
	    /// encoded position.
	    /// </summary>
	    const string SQL_PURE_POS_SEARCH = @"SELECT gameid as id FROM vpositions WHERE PosHash=:PosHash AND Position=:Position";
		/// <summary>
		/// Picks one of three query shapes. A direct position lookup is used when only a position
		/// is set. A UNION of two color-swapped queries is used when colors are ignored for player
		/// filters without position or event. Otherwise one joined query is built by FilterText.
		/// </summary>
		private SQLiteCommand CreateCommand(ChessDBFilter _fltr)
		{
		    if (_fltr.IsPosSet && !_fltr.IsSetRes && !_fltr.IsSetTextFilter && !_fltr.IsSetYear && !_fltr.IsSetElo)
		    {
                MelraVia.Schema.DBPosition pos = new Schema.DBPosition { Position = _fltr.Position };
                return m_cnnSync.CreateCommand(SQL_PURE_POS_SEARCH, pos.PosHash, pos._Position);
		    }
		    if (_fltr.IgnoreColors && _fltr.IsSetPlayers && !_fltr.IsPosSet && !_fltr.IsSetEvent)
		    {
                QueryGeneratorState stt1 = InitGamesGeneratorState();
                QueryGeneratorState stt2 = InitGamesGeneratorState();
		        // The clones leave the caller's filter unchanged; each has IgnoreColors turned
		        // off, so FilterText does not add its own reversed OR on top.
		        var f1 = _fltr.DeepClone();
                var f2 = _fltr.DeepClone();
                f1.IgnoreColors = f2.IgnoreColors = false;
                // The second query swaps the white and black masks and wins with losses, so a game
                // the player had with black is judged by the same outcome from their side.
                f2.WhiteMask = f1.BlackMask;
                f2.BlackMask = f1.WhiteMask;
                f2.Wins = f1.Loses;
                f2.Loses = f1.Wins;
                FilterText(f1, stt1);
                FilterText(f2, stt2);
                stt1.CreateCommand(m_cnnSync);
                stt2.CreateCommand(m_cnnSync);
                // UNION also drops ids found by both halves. The first half's parameters are
                // listed before the second's, matching the placeholder order in the joined text.
                string unionCmd = string.Format("{0} UNION {1}", stt1.CommandText, stt2.CommandText);
                var pars = stt1.Params.ToList();
                pars.AddRange(stt2.Params);
                return m_cnnSync.CreateCommand(unionCmd, pars.ToArray());
		    }
		    else
		    {
                QueryGeneratorState stt = InitGamesGeneratorState();
                FilterText(_fltr, stt);
                if (_fltr.IsPosSet)
                {
                    MelraVia.Schema.DBPosition pos = new Schema.DBPosition { Position = _fltr.Position };
                    // Added with FROM.Add rather than AddFROM; the alias P is not used by
                    // FilterText.
                    stt.FROM.Add(new FROMTable { TableName = "vpositions", Alias = "P", JOINCmd = "G.id = P.gameid" });
                    stt.WHERE.Add(new EqCond("P.poshash", pos.PosHash));
                    stt.WHERE.Add(new EqCond("P.position", pos._Position));
                }
                return stt.CreateCommand(m_cnnSync);
		    }
		}

        /// <summary>
        /// Every built query starts as SELECT G.id FROM games AS G, so all branches return game ids
        /// for the IdModel rows read in Search.
        /// </summary>
        private static QueryGeneratorState InitGamesGeneratorState()
        {
            QueryGeneratorState stt = new QueryGeneratorState
            {
                SELECT = new StringBuilder("G.id")
            };
            stt.FROM.Add(new FROMTable { TableName = "games", Alias = "G" });
            return stt;
        }

        private class FROMTable
        {
            public string TableName { get; set; }
            public string Alias { get; set; }
            public string JOINCmd { get; set; }
        }

        /// <summary>
        /// Collects SELECT columns, joined tables, WHERE conditions and ORDER BY text, then renders
        /// them in that order into one statement whose parameters come from the WHERE conditions.
        /// </summary>
        private class QueryGeneratorState
        {
            // ReSharper disable StringLiteralTypo
            public StringBuilder SELECT { get; set; } = new StringBuilder();
            public List<FROMTable> FROM { get; set; } = new List<FROMTable>();
            public bool DISTINCT { get; set; }

            public bool HasTable(string name)
            {
                return FROM.Any(_t => _t.TableName == name);
            }
            public bool HasAlias(string alias)
            {
                return FROM.Any(_t => _t.Alias == alias);
            }
            public SQLiteCommand CreateCommand(SQLiteConnection cnn)
            {
                var sb = ToCommandText();
                return cnn.CreateCommand(sb.ToString(), this.Params);
            }
            public object[] Params { get { return WHERE.Params.ToArray(); } }
            public string CommandText { get { return ToCommandText().ToString(); } }

            /// <summary>
            /// The first table is written bare and each later one as a JOIN with its ON clause;
            /// e.g. games G then events E gives FROM games AS G JOIN events AS E ON G.eventid =
            /// E.id. ORDER BY appears only when text was added to it.
            /// </summary>
            private StringBuilder ToCommandText()
            {
                var sb = new StringBuilder();
                sb.Append("SELECT ");
                if (DISTINCT)
                    sb.Append("DISTINCT ");
                sb.AppendFormat("{0} ",SELECT);
                sb.Append("FROM ");
                bool first=true;
                foreach (var frm in FROM)
                {
                    if (!first)
                        sb.Append("JOIN ");
                    sb.Append(string.Format("{0} AS {1} ",frm.TableName,frm.Alias));
                    if (!string.IsNullOrEmpty(frm.JOINCmd))
                        sb.Append(string.Format("ON {0} ",frm.JOINCmd));
                    first=false;
                }
                sb.Append(string.Format("WHERE {0} ", WHERE));
                if (ORDERBY.Length>0)
                    sb.Append(string.Format("ORDER BY {0} ", ORDERBY));

                return sb;
            }

            /// <summary>
            /// Tables are deduplicated by alias, so several filters asking for events E or players
            /// W still add one join each.
            /// </summary>
            public void AddFROM(FROMTable _fromTable)
            {
                if (HasAlias(_fromTable.Alias))
                    return;
                FROM.Add(_fromTable);
            }

            public SQLWhereCond WHERE { get; set; } = new SQLWhereCond();			// body after WHERE clause, can contain "?" wildcards that are are consecutively substituted with values in "Parameters"
            public StringBuilder ORDERBY { get; set; } = new StringBuilder();		// body after ORDER BY clause, can contain "?" wildcards that are are consecutively substituted with values in "Parameters"
            // ReSharper restore StringLiteralTypo        
        }

        const string GAME_RESULT = "G.Result";

        /// <summary>
        /// A null or empty filter returns the full index without a query; otherwise the built
        /// command's ids are read into an ArrayIndexSubset.
        /// </summary>
        public IIndexSubset Search(ChessDBFilter _fltr, IIndexSubset _setSuperHint)
        {
            if (_fltr == null || !_fltr.IsSet)
            {
                return new CB1FullIndexSubset(this);
            }
            return new ArrayIndexSubset(CreateCommand(_fltr).ExecuteDeferredQuery<IdModel>().Select(id => id.Id), true);
        }

		/// <summary>
		/// Each set part of the filter adds a condition and, where needed, the table it refers to;
		/// events is joined only when an event, site or free-text condition uses it.
		/// </summary>
		private void FilterText(ChessDBFilter _fltr, QueryGeneratorState _stt)
		{
            var tblEvents = new FROMTable { TableName = "events", Alias = "E", JOINCmd = "G.eventid = E.id" };
			if (!string.IsNullOrEmpty(_fltr.EventMask))
			{
				_stt.WHERE.Add(new StartsCond("E.title",_fltr.EventMask));
			    _stt.AddFROM(tblEvents);
			}
			if (!string.IsNullOrEmpty(_fltr.SiteMask))
			{
				_stt.WHERE.Add(new StartsCond("E.site", _fltr.SiteMask));
			    _stt.AddFROM(tblEvents);
			}
			// A zero year means unset; MinYear maps to the date of that year with zero month and
			// day, compared with >=.
			if (_fltr.MinYear != 0)
			{
				var dt=new CBDate(_fltr.MinYear, 0, 0).GetDate();
				_stt.WHERE.Add(new GrEqCond("G.date", dt));
			}
			if (_fltr.MaxYear != 0)
			{
				// The upper bound is the start of the following year, excluded, so with MaxYear
				// 1990 games dated in 1990 are still included and those of 1991 are not.
				var dt = new CBDate(_fltr.MaxYear + 1, 0, 0).GetDate();
				_stt.WHERE.Add(new OpCond("G.date", "<", dt));
			}
			// Result and name conditions are built together; with IgnoreColors the reversed
			// version, with masks swapped and wins swapped with losses, is ORed in.
			if (_fltr.IsSetRes || !string.IsNullOrEmpty(_fltr.WhiteMask) || !string.IsNullOrEmpty(_fltr.BlackMask))
			{
				var where = GetPlayersFilter(_stt, _fltr.Wins, _fltr.Draws, _fltr.Loses, _fltr.WhiteMask, _fltr.BlackMask);
				if (_fltr.IgnoreColors && where != null)
				{
					var whereRev = GetPlayersFilter(_stt, _fltr.Loses, _fltr.Draws, _fltr.Wins, _fltr.BlackMask, _fltr.WhiteMask);
					where=ORCond.Create(where, whereRev);
				}                
				if (where != null)
					_stt.WHERE.Add(where);
			}
			if (!string.IsNullOrEmpty(_fltr.FreePattern ))
			{
                // Each token adds its own condition: a token that parses as an ECO code matches
                // G.eco exactly, and any other token matches as a prefix of site, event title or
                // either player's first or last name.
                foreach (var token in _fltr.FreePatternTokens)
                {
                    var eco = CHeader.StringToECO(token.ToUpperInvariant());
                    if (eco != 0)
                    {
                        _stt.WHERE.Add(new EqCond("G.eco", eco));
                    }
                    else
                    {
                        _stt.AddFROM(tblEvents);
                        _stt.AddFROM(new FROMTable {Alias = "W", TableName = "players", JOINCmd = "W.id = G.whiteid"});
                        _stt.AddFROM(new FROMTable {Alias = "B", TableName = "players", JOINCmd = "B.id = G.blackid"});
                        _stt.WHERE.Add(ORCond.Create(new ICond[]
                        {
                            new StartsCond("E.site", token), new StartsCond("E.title", token),
                            new StartsCond("W.firstname", token), new StartsCond("W.lastname", token),
                            new StartsCond("B.firstname", token), new StartsCond("B.lastname", token)
                        }));
                    }
                }
			}
		}

        /// <summary>
        /// ANDs the result condition with the white and black name conditions, skipping any that
        /// are null; returns null when none apply.
        /// </summary>
        private ICond GetPlayersFilter(QueryGeneratorState _stt, bool _wins, bool _draws, bool _loses, string _whiteMask,string _blackMask)
        {
            ICond where = ResFilterExpr(_stt, _wins, _draws, _loses);
            ICond wh = NameFilter(_stt, "W", "W.id = G.whiteid", _whiteMask);
            if (wh != null)
                where = where == null ? wh : ANDCond.Create(where, wh);
            ICond bl = NameFilter(_stt, "B", "B.id = G.blackid", _blackMask);
            if(bl != null)
                where = where == null ? bl : ANDCond.Create(where, bl);
            return where;
        }

	    /// <summary>
	    /// Joins the players table under the given alias only when the mask yields a name part,
	    /// then matches each part as a prefix by appending %. A last part alone may match either
	    /// first or last name; when both parts are given, the last name and the first name must
	    /// both match.
	    /// </summary>
	    private static ICond NameFilter(QueryGeneratorState _stt, string alias, string join, string mask)
		{
	        Pair<string, string> parsedMask = ParseNameMask(mask);
            if (string.IsNullOrEmpty(parsedMask.First) && string.IsNullOrEmpty(parsedMask.Second))
                return null;
		    ICond res=null;
		    _stt.AddFROM(new FROMTable { TableName = "players", Alias = alias, JOINCmd=join });
            if (!string.IsNullOrEmpty(parsedMask.First)) parsedMask.First += "%";
            if (!string.IsNullOrEmpty(parsedMask.Second)) parsedMask.Second += "%";
            if (!string.IsNullOrEmpty(parsedMask.Second))
            {
                ICond cLast = new LikeCond(string.Format("{0}.lastname",alias), parsedMask.Second);
                if (string.IsNullOrEmpty(parsedMask.First))
                {
                    ICond cFirst = new LikeCond(string.Format("{0}.firstname", alias), parsedMask.Second);
                    res = ORCond.Create(cFirst, cLast);
                }
                else res = cLast;
            }
            if (!string.IsNullOrEmpty(parsedMask.First))
            {
                ICond cFirst = new LikeCond(string.Format("{0}.firstname", alias), parsedMask.First);
                res = res == null ? cFirst : ANDCond.Create(res, cFirst);
            }
		    return res;

		}

        private static Pair<string, string> ParseNameMask(string _msk)
        {
            string first;
            string last;
            CBPlayer.ParseNameWithSpace(_msk, out first, out last);
            return new Pair<string, string>(first, last);
        }

        /// <summary>
        /// Removes items whose LastUsage is at or below the one at the given offset in newest-first
        /// order; e.g. with a limit of 3 and usages 50, 40, 30, 20 the offset row is 20, so only
        /// that item goes. Ties at that value are all removed, and with no row at the offset the
        /// subquery is NULL and nothing is deleted.
        /// </summary>
        const string DELETE_OVERFLOW = @"DELETE FROM items WHERE LastUsage <= (SELECT O.LastUsage FROM items AS O ORDER BY O.LastUsage DESC LIMIT 1 OFFSET ?)";
		/// <summary>
		/// All three flags set, or none set, means no result restriction, and null is returned. The
		/// stored results are WHITE_WINS for a win, DRAW for a draw and BLACK_WINS for a loss.
		/// </summary>
		private ICond ResFilterExpr(QueryGeneratorState _stt,bool win, bool draw, bool loses)
		{
			// e.g. win and draw without losses give Result = WHITE_WINS OR Result = DRAW.
			if (!(win && draw && loses))
			{
				ICond e=null;
				if (win)
					e = new EqCond(GAME_RESULT, (int)GameResult.WHITE_WINS);
				if (loses)
				{
				    var cLoss = new EqCond(GAME_RESULT, (int)GameResult.BLACK_WINS);
				    e = e == null ? cLoss : ORCond.Create(e, cLoss);
				}
				if (draw)
				{
				    var cDraw = new EqCond(GAME_RESULT, (int)GameResult.DRAW);
                    e = e == null ? cDraw : ORCond.Create(e, cDraw);
				}
				return e;
			}
			return null;
		}

		/// <summary>
		/// Applies the configured default order; any value other than the two handled leaves the
		/// query unsorted.
		/// </summary>
		private static TableQuery<T> Sort<T>(TableQuery<T> _q, CB1Config.DefaultSortCol _defaultSort) where T : DBGameExt
		{
			switch (_defaultSort)
			{
				case CB1Config.DefaultSortCol.ID_ASC:
					return _q.OrderBy(_gm => _gm.Id);
				case CB1Config.DefaultSortCol.LAST_USE_DESC:
					return _q.OrderByDescending(_gm => _gm.LastUsage);
			}
			return _q;
		}
		#endregion

		/// <summary>
		/// Built in the constructor and reused on every MaxId and MinId read.
		/// </summary>
		readonly SQLiteCommand m_cmdMaxId;
		readonly SQLiteCommand m_cmdMinId;

		/// <summary>
		/// Closed by Close, which Dispose also calls.
		/// </summary>
		readonly SQLiteConnectionWithLock m_cnnSync;
        readonly CB1Config m_cfg;
	}
}
