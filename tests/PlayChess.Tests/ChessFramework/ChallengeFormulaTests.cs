/*
 * Checks that a challenge formula accepts a seek only when its clock, rating range, rated flag and
 * stake flags fit the formula's settings. The formula is set by command id against the user's own
 * rating. Seek builds a challenge whose rating type follows from its clock and stores the given
 * Elo under that type.
 */
using ChessFrameWork;
using Xunit;

namespace PlayChess.Tests.ChessFramework
{
	public class ChallengeFormulaTests
	{
		static ChallengeItem Seek(int _nMins, int _nInc, int _nElo, bool _bRated = true, int _nFlags = 0)
		{
			ChallengeItem itm = new ChallengeItem { ClockParams = new ClockParams(_nMins, _nInc, 0), Flags = _nFlags, Rated = _bRated };
			// The Elo stored on the next lines is filed under the rating type the clock implies,
			// which is the type the strength check reads.
			itm.SetRatingType(itm.ClockParams.HumanRatingType);
			EloRating elo = new EloRating();
			elo.SetElo(_nElo, itm.GetRatingType());
			itm.SetEloRating(elo);
			return itm;
		}

		[Fact]
		public void CheckChallengeAcceptsOnlyWhatTheFormulaAsksFor()
		{
			EloRating me = new EloRating();
			me.SetElo(1600, RatingType.BLITZ);
			ChallengeFormula f = new ChallengeFormula();
			// Blitz is 5 to 10 minutes without increment; equal strength is 1420 to 1750 here.
			f.SetByCommandId(66, (int)FormulaClockType.BLITZ, me);
			f.SetByCommandId(65, (int)FormulaStrengthType.EQUAL, me);
			// The cases around this line each step just past one limit: 4 minutes, a 2-second
			// increment, and 1419 or 1751 Elo are each refused, while 5 and 10 minutes and 1750
			// pass.
			Assert.True(f.CheckChallenge(Seek(5, 0, 1600)));
			Assert.True(f.CheckChallenge(Seek(10, 0, 1750, false)));
			Assert.False(f.CheckChallenge(Seek(4, 0, 1600)));
			Assert.False(f.CheckChallenge(Seek(5, 2, 1600)));
			Assert.False(f.CheckChallenge(Seek(5, 0, 1419)));
			Assert.False(f.CheckChallenge(Seek(5, 0, 1751)));
			// Net meeting is off by default; ducats at stake need WithDucats.
			Assert.False(f.CheckChallenge(Seek(5, 0, 1600, true, 16)));
			// Flag 8192 passes here because WithDucats is on in a new formula; the next two lines
			// refuse it once that is turned off.
			Assert.True(f.CheckChallenge(Seek(5, 0, 1600, true, 8192)));
			f.WithDucats = false;
			Assert.False(f.CheckChallenge(Seek(5, 0, 1600, true, 8192)));
			f.PlaysUnrated = false;
			Assert.False(f.CheckChallenge(Seek(5, 0, 1600, false)));
			f.Activated = false;
			// With Activated off, the formula accepts even a seek outside every earlier limit: 60
			// minutes plus 30, 2900 Elo, unrated, with flag 16.
			Assert.True(f.CheckChallenge(Seek(60, 30, 2900, false, 16)));

			// No slow rating: the range is built around 1400 (1220 to 1550).
			f = new ChallengeFormula();
			f.SetByCommandId(65, (int)FormulaStrengthType.EQUAL, me);
			// Here strength is set before the clock, the reverse of the first block, and the
			// 1400-based range still applies.
			f.SetByCommandId(66, (int)FormulaClockType.SLOW, me);
			Assert.True(f.CheckChallenge(Seek(30, 0, 1500)));
			Assert.False(f.CheckChallenge(Seek(30, 0, 1600)));
		}
	}
}
