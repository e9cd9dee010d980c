/*
 * Create puts the Elo and rank data into the arguments bundle under the two PARAM keys, which the
 * Retain attributes on the fields also name. OnCreateView adds one title and one EloDataView for
 * each rating type, giving each view both data objects and that type.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using ChessFrameWork;
using VellaZa.MonoDroid.Utils;
using Fragment = Android.Support.V4.App.Fragment;

namespace PlayChess
{
	/// <summary>
	/// The Elo data of the player for each of the three human rating types, under its title.
	/// </summary>
	public class EloDataFragment : CBFragmentExt
	{
		private const string PARAM_ELO = "EloResultData";
		private const string PARAM_RANK = "RankInfoData";

		/// <summary>
		/// The type and title arrays run in parallel: title i labels type i. Both must keep the
		/// same length and order.
		/// </summary>
		private static readonly RatingType[] s_arrTypes = { RatingType.BULLET, RatingType.BLITZ, RatingType.SLOW };
		private static readonly int[] s_arrTitles = { Resource.String.BULLET, Resource.String.BLITZ, Resource.String.SLOW };

		[Retain(PARAM_ELO)]
		private EloResultData m_eloData;
		[Retain(PARAM_RANK)]
		private RankInfoData m_rankData;

		public static Fragment Create(EloResultData _eloData, RankInfoData _rankData)
		{
			var args = new Bundle();
			args.PutDataBufferSerializable(PARAM_ELO, _eloData);
			args.PutDataBufferSerializable(PARAM_RANK, _rankData);
			return new EloDataFragment { Arguments = args };
		}

		public override View OnCreateView(LayoutInflater _infl, ViewGroup _viwParent, Bundle _bundle)
		{
			var viwRoot = new LinearLayout(Context);
			for (int i = 0; i < s_arrTypes.Length; i++)
			{
				viwRoot.AddView(new TextView(Context) { Text = GetString(s_arrTitles[i]) });
				var viwElo = new EloDataView(Context, null);
				viwElo.Set(m_eloData, m_rankData, s_arrTypes[i]);
				viwRoot.AddView(viwElo);
			}
			return viwRoot;
		}
	}
}
