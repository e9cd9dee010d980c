/*
 * Checks the byte form and identity of challenges: a copy writes the same bytes as its source and
 * addresses its message from the stored sender, equal challenges are found in a hash set, and a
 * reply on the same terms counts as the mirror. Bytes returns exactly the bytes written, so two
 * items compare byte for byte.
 */
using System;
using System.Collections.Generic;
using ChessFrameWork;
using FrameWork;
using Xunit;

namespace PlayChess.Tests.ChessFramework
{
	public class ChallengeItemTests
	{
		static byte[] Bytes(ChallengeItem _itm)
		{
			DataBuffer buf = new DataBuffer();
			_itm.WriteToDataBuffer(buf);
			// The array is sized by the write position, so unused capacity past the written data
			// does not enter the comparison.
			byte[] arr = new byte[buf.GetPosition()];
			Array.Copy(buf.GetPBuffer(), arr, arr.Length);
			return arr;
		}

		[Fact]
		public void ACopyOfAReceivedChallengeGoesOutAsTheOriginal()
		{
			// A challenge as the challenged player (9) sends it back, with the old clock fields set.
			ChallengeItem itm = new ChallengeItem { ChallengerId = 5, ToBeChallengedId = 9, ClockParams = new ClockParams(5, 0, 0), WithClock = true };
			DataBuffer buf = new DataBuffer();
			itm.WriteToDataBuffer(buf);
			// The written bytes are patched in place at fixed offsets and read back, giving itm
			// values that the property setters above did not set.
			BitConverter.GetBytes(9).CopyTo(buf.GetPBuffer(), 12);
			BitConverter.GetBytes((short)5).CopyTo(buf.GetPBuffer(), 28);
			// Rewind returns the buffer to its start so that ReadFromDataBuffer reads from the
			// first byte.
			buf.Rewind();
			itm.ReadFromDataBuffer(buf);

			ChallengeItem copy = new ChallengeItem(itm);
			// The copy constructor must carry over the patched values too, or these byte arrays
			// differ.
			Assert.Equal(Bytes(itm), Bytes(copy));
			CSocketsMessage msg = copy.GetSocketsMessage();
			// The message goes from 9 to 5: the sender stored in the item, not the challenger id
			// set on the initializer.
			Assert.Equal(9, msg.GetIdSender());
			Assert.Equal(5, msg.GetIdReceiver());
		}

		[Fact]
		public void EqualChallengesHashAlikeAndDistinctOnesGetDistinctIds()
		{
			ChallengeItem a = new ChallengeItem { ChallengerId = 2, ToBeChallengedId = 65541, ClockParams = new ClockParams(5, 0, 0) };
			ChallengeItem b = new ChallengeItem { ChallengerId = 2, ToBeChallengedId = 65541, ClockParams = new ClockParams(5, 0, 0), Rated = true };
			// b differs from a only in Rated, yet it is found in a set holding a, so equality and
			// hashing as tested do not separate them.
			Assert.Contains(b, new HashSet<ChallengeItem> { a });
			ChallengeItem c = new ChallengeItem { ChallengerId = 3, ToBeChallengedId = 5 };
			Assert.NotEqual(a.GetUniqueId(), c.GetUniqueId());
		}

		[Fact]
		public void AChallengeBackOnTheSameTermsIsTheMirror()
		{
			ChallengeItem mine = new ChallengeItem { ChallengerId = 5, ToBeChallengedId = 9, ClockParams = new ClockParams(5, 0, 0), WithClock = true, Rated = true };
			ChallengeItem theirs = new ChallengeItem { ChallengerId = 9, ToBeChallengedId = 5, ClockParams = new ClockParams(5, 0, 0), WithClock = true, Rated = true };
			// Only the two ids are swapped; clock, clock flag and rating are the same on both
			// sides.
			Assert.True(mine.IsMirrorChallenge(theirs));
		}
	}
}
