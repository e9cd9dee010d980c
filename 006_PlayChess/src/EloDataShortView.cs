/*
 * A compact view with three value items, each showing a rating and a game count from an
 * EloResultData. Both constructors inflate the layout into the view and inject the marked child
 * views. Setting EloData stores the value and refreshes all three items at once.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using VellaZa.MonoDroid;
using ChessFrameWork;
using System.Dynamic;
using VellaZa.MonoDroid.Utils;
using A;


namespace PlayChess {
	public class EloDataShortView: FrameLayout {
		ChessFrameWork.EloResultData eloData;
		[VellaZa.MonoDroid.Utils.View(Resource.Id.ITM_ELO_RAPID)]
		VellaZa.MonoDroid.VarValItemView viwRapid;
		[VellaZa.MonoDroid.Utils.View(Resource.Id.ITM_ELO_STD)]
		VellaZa.MonoDroid.VarValItemView viwStd;
		[VellaZa.MonoDroid.Utils.View(Resource.Id.ITM_ELO_BLITZ)]
		VellaZa.MonoDroid.VarValItemView viwBlitz;

		public EloDataShortView(Context _ctx, IAttributeSet _attrs):
		base(_ctx, _attrs) {
			Init ();
		}
        public EloDataShortView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle) {
			Init();
        }
		/// <summary>
		/// The layout is inflated before Inject so the child views it fills in are already in the
		/// view tree.
		/// </summary>
		private void Init () {
			using(var inflater=LayoutInflater.From(Context)) {
				inflater.Inflate(Resource.Layout.elo_shortinfo_view, this, true);
			}
			this.Inject ();
		}
		/// <summary>
		/// Each item gets a two-element array: the rating first, then the number of games of that
		/// type.
		/// </summary>
		private void Refresh() {
			viwBlitz.Val = new object[] {
				eloData.GetRating(ChessFrameWork.RatingType.BLITZ),
				eloData.CountGamesOfType(ChessFrameWork.RatingType.BLITZ)
			};
			viwStd.Val = new object[] {
				eloData.GetRating(ChessFrameWork.RatingType.SLOW),
				eloData.CountGamesOfType(ChessFrameWork.RatingType.SLOW)
			};
			viwRapid.Val = new object[] {
				eloData.GetRating(ChessFrameWork.RatingType.SLOW),
				eloData.CountGamesOfType(ChessFrameWork.RatingType.SLOW)
			};
		}
		public ChessFrameWork.EloResultData EloData {
			get { return eloData; }
			set {
				eloData=value;
				Refresh ();
			}
		}
	}
}
