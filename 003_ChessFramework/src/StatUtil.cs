/*
 * Derives head-to-head figures from a selected subset of 2 to 50 games, loading each header
 * synchronously and returning null on any missing header or on a game outside the expected
 * pattern. GetStatistics expects every game to be between the same two players and totals each
 * player's points whatever colour they had. GetSimulStatistics looks for the single player present
 * in every game and counts that player's wins, losses and draws through Merge.
 */
using System;
using System.Linq;

namespace ChessFrameWork
{
	public class PlayerStatItem
	{
		public string Name{get;set;}
		public float Points{get;set;}
	}

	public class SimulStatItem
	{
		public string Name{get;set;}
		public int Wins{get;set;}
		public int Loses{get;set;}
		public int Draws{get;set;}
	}

	public static class StatUtil
	{
		public static PlayerStatItem[] GetStatistics( IChessDatabase _db,
		                                              FrameWork.IIndexSubset _subset )
		{
			if (_subset.Count < 2)
			{
				return null;
			}

			// Headers are read through the async wrapper of the database; without one no
			// statistics are produced.
			IAsyncChessDatabase db = ChessFrameWork.AsyncChessDatabase.Get(_db);
			if (db == null) return null;

			// Limit the maximum size of player statistics
			if( _subset.Count > 50 )
			{
				return null;
			}

			string white = "";
			string black = "";

			float whitePoints = 0f;
			float blackPoints = 0f;

			for( int i=0; i<_subset.Count; ++i )
			{
				int gameIndex = _subset[ i ];
				CHeader header = db.LoadHeaderSync( gameIndex );
				if (header == null) return null;

				string gameWhite = header.White;
				string gameBlack = header.Black;

				// The first game fixes the pair, ordered so the name that sorts first by ordinal
				// comparison becomes white; later games are matched case-insensitively. Example: a
				// first game Smith–Adams gives white Adams and black Smith.
				if (i == 0)
				{
					white = gameWhite;
					black = gameBlack;
					if (string.Compare(white, black, StringComparison.Ordinal) > 0 )
					{
						white = gameBlack;
						black = gameWhite;
					}
				}

				if (gameWhite.Equals( white, StringComparison.InvariantCultureIgnoreCase ) && gameBlack.Equals( black, StringComparison.InvariantCultureIgnoreCase ))
				{
					whitePoints += header.Result.WhitePoints();
					blackPoints += header.Result.BlackPoints();
				}
				else if (gameBlack.Equals( white, StringComparison.InvariantCultureIgnoreCase ) && gameWhite.Equals( black, StringComparison.InvariantCultureIgnoreCase ))
				{
					// Here the pair played with colours swapped, so each takes the other side's
					// points; for a Smith–Adams game, Adams gets the game's black points.
					whitePoints += header.Result.BlackPoints();
					blackPoints += header.Result.WhitePoints();
				}
				else
				{
					// A game involving anyone else makes the whole result null.
					return null;
				}
			}

			return new PlayerStatItem[2] {
				new PlayerStatItem()
				{
					Name=white,
					Points=whitePoints
				},
				new PlayerStatItem()
				{
					Name=black,
					Points=blackPoints
				} };
		}

		/// <summary>
		/// Results other than draw, white win or black win leave the counts unchanged; _side is the
		/// colour the tracked player had in that game.
		/// </summary>
		static void Merge( SimulStatItem _stat, GameResult _res, Side _side )
		{
			switch (_res)
			{
			case GameResult.DRAW: _stat.Draws++;
				break;
			case GameResult.WHITE_WINS:
				{
					if (_side == Side.WHITE) _stat.Wins++;
					else _stat.Loses++;
				}
				break;
			case GameResult.BLACK_WINS:
				{
					if (_side == Side.BLACK) _stat.Wins++;
					else _stat.Loses++;
				}
				break;
			}
		}

		public static SimulStatItem GetSimulStatistics( IChessDatabase _db,
													  FrameWork.IIndexSubset _subset )
		{
			if (_subset.Count < 2)
			{
				return null;
			}

			IAsyncChessDatabase db = ChessFrameWork.AsyncChessDatabase.Get(_db);
			if (db == null) return null;

			// Limit the maximum size of player statistics
			if( _subset.Count > 50 )
			{
				return null;
			}

			string white = "";
			string black = "";

			SimulStatItem whiteStat= new SimulStatItem();
			SimulStatItem blackStat = new SimulStatItem();

			for( int i=0; i<_subset.Count; ++i )
			{
				int gameIndex = _subset[ i ];
				CHeader header = db.LoadHeaderSync( gameIndex );
				if (header == null) return null;

				string gameWhite = header.White;
				string gameBlack = header.Black;

				// Both players of the first game become candidates, each credited with that game
				// from their own colour.
				if (i == 0)
				{
					white = gameWhite;
					black = gameBlack;

					whiteStat.Name = white;
					blackStat.Name = black;

					Merge( whiteStat, header.Result, Side.WHITE );
					Merge( blackStat, header.Result, Side.BLACK );
					continue;
				}

				// A candidate missing from a game is dropped for good by nulling its name and
				// stats; once both are gone the loop stops early.
				if( white != null )
				{
					if( gameWhite.Equals( white, StringComparison.InvariantCultureIgnoreCase ))
					{
						Merge( whiteStat, header.Result, Side.WHITE );
					}
					else if( gameBlack.Equals( white, StringComparison.InvariantCultureIgnoreCase ))
					{
						Merge( whiteStat, header.Result, Side.BLACK );
					}
					else // not a name of whiteStat -> abandon statistics
					{
						white = null;
						whiteStat = null;
					}
				}

				if( black != null )
				{
					if( gameWhite.Equals( black, StringComparison.InvariantCultureIgnoreCase ))
					{
						Merge( blackStat, header.Result, Side.WHITE );
					}
					else if( gameBlack.Equals( black, StringComparison.InvariantCultureIgnoreCase ))
					{
						Merge( blackStat, header.Result, Side.BLACK );
					}
					else
					{
						black = null;
						blackStat = null;
					}
				}

				if( black == null && white == null )
				{
					break;
				}
			}

			if( whiteStat != null && blackStat != null )
			{
				// both players took part in every game: undefined
				return null;
			}

			// If neither candidate survived, both are null and so is the result.
			return whiteStat ?? blackStat;
		}
	}
}
