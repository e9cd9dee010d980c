/*
 * Shows one rating type's Elo statistics, a win/draw/loss bar and a rating-history graph with zoom
 * controls. Set stores the Elo data, rank data and type, then calls Refresh, which fills every
 * item, replaces the graph series and updates the zoom buttons. Zooming, from either the buttons
 * or a graph gesture, scales the visible x span of the first series and keeps its right edge at
 * that series' last x. RefreshZoomState then enables or disables the zoom buttons from the new
 * span.
 */
using Android.Widget;
using VellaZa.MonoDroid;
using ChessFrameWork;
using Android.OS;
using VellaZa.MonoDroid.Utils;
using System.Linq;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Views;
using Android.Content;
using Android.Util;
using System;
using A;
namespace PlayChess {
	[Android.Runtime.Register("playchess.EloDataView")]
	public class EloDataView: FrameLayout {
		/// <summary>
		/// The smallest visible x span that zooming in may reach; it is also the span at which
		/// zoom-in becomes disabled.
		/// </summary>
		const int MIN_AREA=5;
		const int RATING_OPTIMUM=200;


		[View("ITM_ELO")]
		VarValItemView viwElo;
		[View("ITM_MIN_ELO")]
		VarValItemView viwMinElo;
		[View("ITM_MAX_ELO")]
		VarValItemView viwMaxElo;
		[View("ITM_GAMES_COUNT")]
		VarValItemView viwGamesCount;
		[View("ITM_PERF")]
		VarValItemView viwPerf;
		[View("ITM_OPP_ELO")]
		VarValItemView viwAvgOppElo;
		[View("ITM_NEXT_ELO")]
		VarValItemView viwNextElo;
		[View("ITM_NEXT_GAMES_COUNT")]
		VarValItemView viwNextGamesCount;
		[View("ITM_STAT_BAR")]
		BookStatView viwResults;
		[View("GRPH_ELO")]
		GraphView viwGraph;
		[View("ITM_LAST_GAME")]
		VarValItemView viwLastGame;

		[View("GRPH_ZOOMS")]
		ZoomControls viwGraphZooms;
		RankInfoData rankData;
		EloResultData eloData;
		RatingType ratingType;
        
        public EloDataView(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
		    Init ();
        }

        public EloDataView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
	        Init ();
        }
		private void Init ()
		{
			using(var inflater=LayoutInflater.From(Context)) {
			     inflater.Inflate(Resource.Layout.elo_info_view, this, true);
			}
            this.Inject();
			viwGraphZooms.ZoomInClick += OnZoomIn_Click;
			viwGraphZooms.ZoomOutClick += OnZoomOut_Click;
			viwGraph.OnZoom += OnGraph_Zoom;
		}

		/// <summary>
		/// The graph supplies its own zoom factor, which is applied the same way as the buttons'
		/// factors.
		/// </summary>
		private void OnGraph_Zoom (object _sender, float _fZoom) {
			ZoomGraph (_fZoom);
			RefreshZoomState ();
		}

		private void OnZoomOut_Click (object _sender, EventArgs _e) {
			ZoomGraph (1.5f);
			RefreshZoomState ();
		}

		/// <summary>
		/// Factors above one widen the visible span and factors below one narrow it. If the rounded
		/// span exceeds the full span, both limits are cleared and the whole series shows.
		/// Otherwise the span is held at no less than MIN_AREA and ends at the series' last x. For
		/// example, with a full range of 0 to 40 and a visible range of 20 to 40, zooming out by
		/// 1.5 gives a span of 30, so the view becomes 10 to 40. Zooming out again gives 45, which
		/// is over 40, so the limits clear.
		/// </summary>
		private void ZoomGraph(float _fZoom) {
			if(!viwGraph.Series.Any())
				return;
			var srsFirst=viwGraph.Series.First();
			if(!srsFirst.Defined)
				return;
			var minXFirst=srsFirst.MinX;
			var maxXFirst=srsFirst.MaxX;
			var fullSpan=maxXFirst - minXFirst;
			var minX=viwGraph.MinX == null ? minXFirst : viwGraph.MinX.Value;
			var maxX=viwGraph.MaxX == null ? maxXFirst : viwGraph.MaxX.Value;
			var spanVis=maxX - minX;
			spanVis *= _fZoom;
			spanVis = (float)Math.Round (spanVis);
			if(spanVis > fullSpan) {
				viwGraph.MinX=viwGraph.MaxX=null;
				return;
			}
			if(spanVis < MIN_AREA)
				spanVis = MIN_AREA;
			var newMax=maxXFirst;
			var newMin=maxXFirst - spanVis;
			viwGraph.MinX = newMin;
			viwGraph.MaxX = newMax;
		}

		/// <summary>
		/// Zoom-in stays enabled while the visible span is wider than MIN_AREA, and zoom-out while
		/// the span is narrower than the full span. With no series, or an undefined first series,
		/// both buttons are off. For example, a full span of 40 shown at 27 enables both.
		/// </summary>
		private void RefreshZoomState () {
			bool bInEnabled=false, bOutEnabled=false;
			if(viwGraph.Series.Any()) {
				var series=viwGraph.Series.First();
				if(series.Defined) {
					var fFullMin=series.MinX;
					var fFullMax=series.MaxX;
					var fFullSpan=fFullMax - fFullMin;
					var fMin=viwGraph.MinX == null ? fFullMin : viwGraph.MinX.Value;
					var fMax=viwGraph.MaxX == null ? fFullMax : viwGraph.MaxX.Value;
					var fSpanVis=fMax - fMin;
					bInEnabled = fSpanVis > MIN_AREA;
					bOutEnabled = fSpanVis < fFullSpan;
				}
			}
			viwGraphZooms.SetIsZoomInEnabled (bInEnabled);
			viwGraphZooms.SetIsZoomOutEnabled (bOutEnabled);
		}

		private void OnZoomIn_Click(object _sender, EventArgs _e) {
			ZoomGraph (0.67f);
			RefreshZoomState ();
		}

		public void Set (EloResultData _eloData, RankInfoData _rankData, 
			    ChessFrameWork.RatingType _type) {
			eloData = _eloData;
			rankData = _rankData;
			ratingType = _type;
			Refresh ();
		}
		private void Refresh () {
			var iElo=eloData.GetRating (ratingType);
			viwElo.Val = Html.FromHtml(String.Format (K.ELO_TEMPLATE, iElo));
			var iGames=eloData.CountGamesOfType (ratingType);
			viwGamesCount.Val = iGames;
			var fPerf=eloData.GetPerformance (ratingType);
			var fPoints=eloData.GetPoints (ratingType);
			viwPerf.Val = new object[] { fPoints, iGames, fPerf};
			viwAvgOppElo.Val = eloData.GetAvgOppElo(ratingType);
			viwLastGame.Val = eloData.GetLastGame (ratingType).ToLocalizedString ();
			int iWins, iDraws, iLoses;
			eloData.GetResults(ratingType, out iWins, out iDraws, out iLoses);
			RefreshEloBar (iWins, iDraws, iLoses);
			// CalcAllRatings must return at least one value, because Min and Max throw on an empty
			// sequence. Min and max also take in the current rating, so they include it even when
			// the history does not.
			var ratings=eloData.CalcAllRatings (ratingType);
			var min=ratings.Min();
			var max=ratings.Max();
			min = Math.Min(min, iElo);
			max = Math.Max(max, iElo);
			viwMaxElo.Val = max;
			viwMinElo.Val = min;
			var nextElo=rankData.GetReqElo (ratingType);
			var nextGames=rankData.GetReqGames (ratingType);
			// A required Elo of zero hides both next-rank items; otherwise both are shown.
			if(nextElo == 0) {
				viwNextElo.Visibility = ViewStates.Gone;
				viwNextGamesCount.Visibility = ViewStates.Gone;
			} else {
				viwNextElo.Visibility = ViewStates.Visible;
				viwNextGamesCount.Visibility = ViewStates.Visible;
				// Shows the number of games still needed, that is the required games minus the
				// games already played, and none once they are played.
				viwNextGamesCount.Val = Math.Max(0, nextGames - iGames);
				viwNextElo.Val = nextElo;
			}
			// Each refresh replaces the series; ZoomGraph and RefreshZoomState read only the first
			// one.
			RefreshElogram (ratings, nextElo);
			RefreshZoomState ();
		}

		private void RefreshElogram(int[] _arrRatings, int _iTargetElo) {
			var series=new Serie(_arrRatings, viwGraph.DefaultColor, viwGraph.DefaultWidth);
			viwGraph.Series.Clear();
			viwGraph.Series.Add(series);
		}

		/// <summary>
		/// The results are passed as a BookMoveInfo with an empty move, and the game total is set
		/// to the sum of the three counts. For example, 5 wins, 3 draws and 2 losses give 10 games.
		/// </summary>
		private void RefreshEloBar(int _iWins, int _iDraws, int _iLoses) {
			var item=new BookMoveInfo();
			item.Move = new ChessFrameWork.CBMove();
			item.Loses = _iLoses; 
			item.Draws = _iDraws;
			item.Wins = _iWins;
			item.Games = _iWins + _iDraws + _iLoses;
			viwResults.BookMoveInfo = item;
		}
	}
}
