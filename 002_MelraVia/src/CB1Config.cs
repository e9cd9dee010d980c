/*
 * Holds options for CB1Database; properties not set by the caller keep the defaults given here or
 * their type's zero value.
 */
using FrameWork;

namespace MelraVia
{
	public class CB1Config
	{
		public class PositionIndexConfig
		{
			public bool Enabled { get; set;} = true;
			public int EcoPlus { get; set;} = 5;
			public int MaxMoves { get; set;} = 10;
		}
		public bool ReadOnly { get; set;}
		public bool VacuumOnClose { get; set;}
		public int PageSize { get; set;}
		/// <summary>
		/// Get-only, so callers change the nested settings in place instead of replacing the
		/// object.
		/// </summary>
		public PositionIndexConfig PositionIndex { get; } = new PositionIndexConfig();
		public int BatchSize { get; set;} = 10;
		public enum DefaultSortCol {ID_ASC,LAST_USE_DESC};
		public DefaultSortCol DefaultSort
		{
			get;
			set;
		}
		public int MaxDatabaseSize { get; set;}
		public bool MinMaxFullSubsetOptimization { get; set;} = true;
		public bool ReuseExistingGames { get; set;}
		public string FakePath { get; set;}
		public string FakeName { get; set;}
	}
}
