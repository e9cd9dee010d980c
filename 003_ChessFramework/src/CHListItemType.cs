namespace ChessFrameWork
{
	/// <summary>
	/// The kinds of a challenge list item (ChallengeItem.eType) as the lobby manager stores them:
	/// a challenge to us kept with status 0, a listed seek with 6, a mirrored one with 5, our own
	/// seek with 7, and our challenge that was declined with 3.
	/// </summary>
	public static class CHListItemType
	{
		public const short Challenged = 0;
		public const short ChallengeRefused = 3;
		public const short ChallengedWithColorRefused = 5;
		public const short ChallengeOffer = 6;
		public const short OutgoingChall = 7;
	}
}
