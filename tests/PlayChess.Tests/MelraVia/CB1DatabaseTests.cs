/*
 * Tests a CB1 chess database file, both through the factory and interfaces and through raw SQLite
 * on the same file. Each test gets a fresh file in its own temporary directory, and Dispose
 * deletes that directory. Create appends three games and records their ids in m_ids, which the
 * assertions then index. Tests that also open a SQLiteConnection close the database first.
 */
using System;
using System.IO;
using System.Linq;
using ChessFrameWork;
using FrameWork;
using MelraVia;
using MelraVia.Schema;
using SQLite;
using Xunit;

namespace PlayChess.Tests.MelraVia
{
	public class CB1DatabaseTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for every test, so each test gets its own directory and
		/// file.
		/// </summary>
		private readonly string m_strFile = Path.Combine(Directory.CreateTempSubdirectory().FullName, "games.cb1");
		/// <summary>
		/// Filled by Create in append order, so every test reads it only after calling Create.
		/// </summary>
		private int[] m_ids;

		public void Dispose()
		{
			Directory.Delete(Path.GetDirectoryName(m_strFile), true);
		}

		private static CBGame Game(string _strWhite, string _strBlack, GameResult _res)
		{
			CBGame gm = new CBGame();
			gm.Header.White = _strWhite;
			gm.Header.Black = _strBlack;
			gm.Header.Event = "Norway Chess";
			gm.Header.Date = new CBDate(2024, 5, 27);
			gm.Header.Result = _res;
			// 1.e4 e5; a square is column * 8 + row
			gm.Moves.MainLine.Append(new CBMove(33, 35, 0, 0));
			gm.Moves.MainLine.Append(new CBMove(38, 36, 0, 0));
			return gm;
		}

		/// <summary>
		/// Creates the file with three games, as a caller would, and returns it open.
		/// </summary>
		private IChessDatabase Create()
		{
			IChessDatabase db = new CB1Factory().Factory(m_strFile, false, true);
			// ToArray runs the lazy Select at once, so the three games are appended here, in
			// order; without it nothing would be written.
			m_ids = new[] { Game("Carlsen, Magnus", "Nakamura, Hikaru", GameResult.WHITE_WINS),
				Game("Caruana, Fabiano", "Carlsen, Magnus", GameResult.DRAW),
				Game("Nakamura, Hikaru", "Caruana, Fabiano", GameResult.BLACK_WINS) }.Select(((IUpdatableChessDatabase)db).AppendGame).ToArray();
			return db;
		}

		private static int[] Search(IChessDatabase _db, ChessDBFilter _fltr)
		{
			IIndexSubset set = ((ISearchableChessDatabase)_db).Search(_fltr, null);
			// The subset is read by position from 0 to Count - 1 into a plain array that
			// assertions can compare.
			return Enumerable.Range(0, set.Count).Select(_i => set[_i]).ToArray();
		}

		[Fact]
		public void AppendThreeGamesAndLoadThemBack()
		{
			using (IChessDatabase db = Create())
			{
				Assert.Equal(3, db.Count);
				CBGame gm = db.LoadGame(m_ids[1]);
				Assert.Equal("Caruana, Fabiano", gm.Header.White);
				Assert.Equal(GameResult.DRAW, gm.Header.Result);
				// These are the From squares of the two moves appended by Game.
				Assert.Equal(new byte[] { 33, 38 }, gm.Moves.MainLine.Select(_m => _m.From));
				Assert.Equal("Nakamura, Hikaru", db.LoadHeader(m_ids[2]).White);
			}
		}

		[Fact]
		public void SearchByPlayerNameAndByResult()
		{
			using (IChessDatabase db = Create())
			{
				// Only game 0 has the name as White; IgnoreColors adds game 1, where it is Black,
				// and OrderBy removes any dependence on result order.
				Assert.Equal(new[] { m_ids[0] }, Search(db, new ChessDBFilter { WhiteMask = "Carlsen" }));
				Assert.Equal(new[] { m_ids[0], m_ids[1] }, Search(db, new ChessDBFilter { WhiteMask = "Carlsen", IgnoreColors = true }).OrderBy(_i => _i));
				// Game 2 is the only BLACK_WINS result, and the Wins search after deleting game 0
				// in DeleteAGame shows Wins matches WHITE_WINS.
				Assert.Equal(new[] { m_ids[2] }, Search(db, new ChessDBFilter { Loses = true }));
				Assert.Equal(3, Search(db, new ChessDBFilter { WhiteMask = " ", Wins = true, Draws = true, Loses = true }).Length);
			}
		}

		[Fact]
		public void SearchUpToAYear()
		{
			using (IChessDatabase db = Create())
			{
				CBGame gm = Game("Carlsen, Magnus", "Caruana, Fabiano", GameResult.DRAW);
				// Month and day are 0, so only the year is set, and MaxYear 2024 must leave out
				// this fourth game.
				gm.Header.Date = new CBDate(2025, 0, 0);
				((IUpdatableChessDatabase)db).AppendGame(gm);
				Assert.Equal(m_ids, Search(db, new ChessDBFilter { MaxYear = 2024 }).OrderBy(_i => _i));
			}
		}

		[Fact]
		public void BrowseNewestFirstPastTheFirstThousand()
		{
			Create().Close();
			// 1100 games; the higher the id, the later its last use
			using (SQLiteConnection cnn = new SQLiteConnection(m_strFile))
			{
				// The recursive CTE yields 4 through 1100, adding 1097 rows to the 3 from Create,
				// for 1100 in all.
				cnn.Execute("WITH RECURSIVE n(i) AS (SELECT 4 UNION ALL SELECT i + 1 FROM n WHERE i < 1100) INSERT INTO items SELECT i, 0, 0 FROM n");
				// Every new id gets a copy of the stored game of id 1.
				cnn.Execute("INSERT INTO games (Id, Game) SELECT I.Id, G.Game FROM items AS I, games AS G WHERE I.Id > 3 AND G.Id = 1");
				cnn.Execute("UPDATE items SET LastUsage = Id");
			}
			using (IChessDatabase db = CB1Factory.Factory(m_strFile, false, false, new CB1Config { DefaultSort = CB1Config.DefaultSortCol.LAST_USE_DESC }))
			{
				IIndexSubset set = ((ISearchableChessDatabase)db).Search(null, null);
				// Sorted by LastUsage descending, position 0 holds 1100 and position 1000 holds
				// 1100 - 1000 = 100.
				Assert.Equal(1100, set[0]);
				Assert.Equal(100, set[1000]);
			}
		}

		[Fact]
		public void SelectAComputedColumnWithAFilter()
		{
			Create().Close();
			// Where keeps ids 2 and 3, and the count staying 2 shows the computed boolean does not
			// drop rows.
			using (SQLiteConnection cnn = new SQLiteConnection(m_strFile))
				Assert.Equal(2, cnn.Table<DBItem>().Where(_i => _i.Id > 1).SelectEx<DBItem, bool, DBItem>(_i => _i.Id == 2).AsEnumerable().Count());
		}

		[Fact]
		public void AutocompleteAPlayerPrefix()
		{
			// Both surnames start with "Car", so both are returned, sorted because their order
			// isn't asserted.
			using (IChessDatabase db = Create())
				Assert.Equal(new[] { "Carlsen", "Caruana" }, ((ICatalogChessDatabase)db).GetKeywords("Car", 10).OrderBy(_s => _s));
		}

		[Fact]
		public void DeleteAGame()
		{
			using (IChessDatabase db = Create())
			{
				((IUpdatableChessDatabase)db).DeleteGames(new[] { m_ids[0] });
				Assert.Equal(2, db.Count);
				// A deleted id loads as a null header.
				Assert.Null(db.LoadHeader(m_ids[0]));
				Assert.Empty(Search(db, new ChessDBFilter { Wins = true }));
			}
		}

		[Fact]
		public void ReopenTheFileAndFindTheGames()
		{
			Create().Close();
			CB1Factory factory = new CB1Factory();
			// With a null filter the ids come back in append order, since they are compared
			// unsorted.
			using (IChessDatabase db = factory.EndFactory(factory.BeginFactory(m_strFile, false, false, null, null)))
				Assert.Equal(m_ids, Search(db, null));
		}

		[Fact]
		public void OpenReadOnly()
		{
			Create().Close();
			using (IChessDatabase db = new CB1Factory().Factory(m_strFile, true, false))
			{
				Assert.True(db.ReadOnly);
				Assert.Equal("Carlsen, Magnus", db.LoadHeader(m_ids[0]).White);
				// A write on a read-only database is expected to throw.
				Assert.ThrowsAny<Exception>(() => ((IUpdatableChessDatabase)db).AppendGame(Game("A", "B", GameResult.DRAW)));
			}
		}
	}
}
