/*
 * Edits a challenge's rated flag and its clock as four numbers: minimum and maximum start minutes,
 * and minimum and maximum increment seconds. The item stores a base clock plus a range, so
 * LoadData shows each maximum as base plus range, and SaveData turns the maximums back into ranges
 * by subtracting. Preset buttons fill all four fields from predefined ranges. Two min/max pair
 * handlers, built in InitControls, check each pair during validation and are disposed in
 * OnDestroy.
 */
using Android.Widget;
using Android.OS;
using Android.Views;
using ChessFrameWork;
using VellaZa.MonoDroid.Utils;
using VellaZa;
using A;
using System;
using VellaZa.MonoDroid;
using FrameWork;
using Range = FrameWork.Range;

namespace PlayChess {
	[CBFragmentExt(ContentViewIId=Resource.Layout.challenge_edit_fragment,
		    CustomView="ready_cancel_custom_view")]
	public class ChallengeEditFragment: CBEditorFragmentExt<ChallengeItem> {
		public ChallengeEditFragment() {
		}
		override protected void LoadData() {
			var itm=Data;
			ratedChecker.Checked = itm.Rated;
			minMinsTxt.SetIntValue(itm.ClockParams.StartMins);
			minSecsTxt.SetIntValue(itm.ClockParams.IncSecs);
			// For example, StartMins 3 with a range of Mins 2 shows a maximum of 5.
			maxMinsTxt.SetIntValue(itm.ClockRange.Mins + itm.ClockParams.StartMins);
			maxSecsTxt.SetIntValue(itm.ClockRange.Secs + itm.ClockParams.IncSecs);
		}
		override protected void InitControls(Android.Views.View _viwRoot){
			base.InitControls(_viwRoot);
			btnSave.Click += base.OnSaveClick;
			btnCancel.Click += base.OnCancelClick;
			// The pair handlers are created here from the injected fields. IsDataValid and
			// OnDestroy dereference them, so they need InitControls to have run first.
			secsPair=new MinMaxPairHandler(minSecsTxt, maxSecsTxt);
			minsPair=new MinMaxPairHandler(minMinsTxt, maxMinsTxt);
			btnBullet.Click += OnBulletClock_Click;
			btnFastBlitz.Click += OnFastBlitzClock_Click;
			btnBlitz.Click += OnBlitzClock_Click;
			btnBlitzInc.Click += OnBlitzClockInc_Click;
			btnSlowClock.Click += OnSlowClock_Click;
		}

		/// <summary>
		/// A preset's first range fills the seconds fields and its second fills the minutes fields,
		/// matching the increment-then-time order the click handlers pass.
		/// </summary>
		private void ApplyClockRange(Range _secRange, Range _minRange) {
			minSecsTxt.SetIntValue(_secRange.Min);
			maxSecsTxt.SetIntValue(_secRange.Max);
			minMinsTxt.SetIntValue(_minRange.Min);
			maxMinsTxt.SetIntValue(_minRange.Max);
		}

		/// <summary>
		/// The checks short-circuit in the order seconds, minutes, then base, so a failed pair
		/// skips the later checks.
		/// </summary>
		override protected bool IsDataValid (ValidationContext _ctxVal) {
			return secsPair.IsValid (_ctxVal, K.MIN_MAX_SEC_ERROR) && 
				minsPair.IsValid (_ctxVal, K.MIN_MAX_SEC_ERROR) &&
				base.IsDataValid(_ctxVal);
		}
		override public void OnDestroy() {
			minsPair.Dispose();
			secsPair.Dispose();
			base.OnDestroy();
		}
		override protected void SaveData() {
			var itm=Data;
			itm.Rated=ratedChecker.Checked;
			itm.ClockParams.StartMins=minMinsTxt.GetIntValue();
			itm.ClockParams.IncSecs=minSecsTxt.GetIntValue();
			// The maximums are stored first and then reduced by the new base values. For example,
			// minimum 3 and maximum 5 minutes save StartMins 3 and a range of Mins 2.
			itm.ClockRange.Mins=maxMinsTxt.GetIntValue();
			itm.ClockRange.Secs=maxSecsTxt.GetIntValue();
			itm.ClockRange.Mins -= itm.ClockParams.StartMins;
			itm.ClockRange.Secs -= itm.ClockParams.IncSecs;
		}

		private void OnBulletClock_Click(object _sender, EventArgs _e) {
			ApplyClockRange(PredefinedClockRanges.BULLET_INC,
				PredefinedClockRanges.BULLET_TIME);
		}
		private void OnFastBlitzClock_Click(object _sender, EventArgs _e) {
			ApplyClockRange (PredefinedClockRanges.FAST_BLITZ_INC,
				PredefinedClockRanges.FAST_BLITZ_TIME);
		}
		private void OnBlitzClock_Click(object _sender, EventArgs _e) {
			ApplyClockRange(PredefinedClockRanges.BLITZ_INC,
				PredefinedClockRanges.BLITZ_TIME);
		}

		private void OnBlitzClockInc_Click(object _sender, EventArgs _e) {
			ApplyClockRange(PredefinedClockRanges.BLITZ_INC_INC,
				PredefinedClockRanges.BLITZ_INC_TIME);
		}
		private void OnSlowClock_Click(object _sender, EventArgs _e) {
			ApplyClockRange(PredefinedClockRanges.SLOW_INC, PredefinedClockRanges.SLOW_TIME);
		}
		[View(Resource.Id.EDT_MIN_MINS)]
		private EditText minMinsTxt;
		[View(Resource.Id.EDT_MAX_MINS)]
		private EditText maxMinsTxt;
		[View(Resource.Id.EDT_MAX_SEC)]
		private EditText maxSecsTxt;
		[View(Resource.Id.EDT_MIN_SEC)]
		private EditText minSecsTxt;
		[View (Resource.Id.CHK_RATED)]
		private CheckBox ratedChecker;
		[View(Resource.Id.BTN_SAVE)]
		private View btnSave;
		[View (Resource.Id.BTN_CANCEL)]
		private View btnCancel;
		[View(Resource.Id.BTN_BULLET)]
		private ImageButton btnBullet;
		[View(Resource.Id.BTN_FAST_BLITZ)]
		private ImageButton btnFastBlitz;
		[View(Resource.Id.BTN_BLITZ)]
		private ImageButton btnBlitz;
		[View(Resource.Id.BTN_BLITZ_INC)]
		private ImageButton btnBlitzInc;
		[View(Resource.Id.BTN_SLOW)]
		private ImageButton btnSlowClock;

		private MinMaxPairHandler minsPair;
		private MinMaxPairHandler secsPair;
	}
}
