using System.Collections.Generic;
using System.Linq;

namespace ChessFrameWork
{
	public enum ChallengeRoles
	{
		Challenger
	}

	public static class ResManager
	{
		public static class InviteStatus
		{
			/// <summary>
			/// The status texts added to the end of a challenge title for a party of the given
			/// role. Nothing here adds one to a title, so there are none.
			/// </summary>
			public static IEnumerable<string> Suffixes(ChallengeRoles _eRole)
			{
				return Enumerable.Empty<string>();
			}
		}
	}
}
