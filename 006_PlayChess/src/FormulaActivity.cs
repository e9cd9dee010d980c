/*
 * StartForResult hands the formula over wrapped in a FormulaContainer and puts the rating into the
 * intent under PARAM_RATING. InitAddParams passes that extra on to the fragment under the same
 * key, which the fragment's Retain field names. FormulaFragment fills two spinners from fixed
 * resource lists. LoadData selects the formula's current choices, and SaveData applies the
 * selected positions through SetByCommandId together with the rating.
 */
using System.Linq;
using Android.App;
using Android.OS;
using Android.Widget;
using ChessFrameWork;
using FrameWork;
using VellaZa.MonoDroid.Utils;
using Fragment = Android.Support.V4.App.Fragment;

namespace PlayChess
{
	/// <summary>
	/// Edits which opponents and clocks the challenge formula accepts; the player's rating is
	/// handed along, since the accepted Elo range is reckoned from it.
	/// </summary>
	[Activity(Label = "@string/TIT_FORMULA")]
	[CBActivityExt(TitleResIID = Resource.String.TIT_FORMULA)]
	public class FormulaActivity : CBEditorActivity<FormulaContainer, FormulaFragment>
	{
		protected override void InitAddParams(Bundle _bundle)
		{
			base.InitAddParams(_bundle);
			// Runs after the base has set up its own parameters, and adds the rating under the key
			// that m_rating is retained by.
			MarchallToFrag<EloRating, TDataBufferMarchaller<EloRating>>(FormulaFragment.PARAM_RATING, _bundle);
		}

		public static void StartForResult(Fragment _host, int _reqCode, ChallengeFormula _formula, EloRating _rating)
		{
			StartActivityForResult<FormulaActivity>(_host, _reqCode, new FormulaContainer(_formula),
				_intent => _intent.PutExtra(FormulaFragment.PARAM_RATING, _rating));
		}
	}

	[CBFragmentExt(ContentViewIId = Resource.Layout.formula_edit, CustomView = "ready_cancel_custom_view")]
	public class FormulaFragment : CBEditorFragmentExt<FormulaContainer>
	{
		public const string PARAM_RATING = "EloRating";

		// In the order of FormulaStrengthType and FormulaClockType, from 0.
		private static readonly int[] s_arrStrengths = {
			Resource.String.FORM_ELO_STRONGER, Resource.String.FORM_ELO_STRONGEREQUAL, Resource.String.FORM_ELO_EQUAL,
			Resource.String.FORM_ELO_WEAKEREQUAL, Resource.String.FORM_ELO_WEAKER, Resource.String.FORM_ELO_ANYBODY };
		private static readonly int[] s_arrClocks = {
			Resource.String.FORM_CLOCK_BULLET, Resource.String.FORM_CLOCK_FASTBLITZ, Resource.String.FORM_CLOCK_BLITZ,
			Resource.String.FORM_CLOCK_BLITZINCREMENT, Resource.String.FORM_CLOCK_SLOW, Resource.String.FORM_CLOCK_ANYCLOCK };

		[Retain(PARAM_RATING)]
		private EloRating m_rating;

		[View(Resource.Id.spnStrength)]
		private Spinner m_spnStrength;
		[View(Resource.Id.spnClock)]
		private Spinner m_spnClock;
		[View(Resource.Id.BTN_SAVE)]
		private Android.Views.View m_btnSave;
		[View(Resource.Id.BTN_CANCEL)]
		private Android.Views.View m_btnCancel;

		protected override void InitControls(Android.Views.View _viwRoot)
		{
			base.InitControls(_viwRoot);
			m_spnStrength.Adapter = Choices(s_arrStrengths);
			m_spnClock.Adapter = Choices(s_arrClocks);
			m_btnSave.Click += OnSaveClick;
			m_btnCancel.Click += OnCancelClick;
		}

		private ArrayAdapter<string> Choices(int[] _arrIds)
		{
			// Labels are built in array order, so spinner position i shows array entry i.
			return new ArrayAdapter<string>(Context, Android.Resource.Layout.SimpleSpinnerItem, _arrIds.Select(GetString).ToList());
		}

		/// <summary>
		/// An undefined choice shows as the last one, anybody or any clock.
		/// </summary>
		protected override void LoadData()
		{
			var frm = Data.Formula;
			// Example: an undefined strength selects position 5, anybody. A strength of 2 selects
			// position 2, FORM_ELO_EQUAL's entry.
			m_spnStrength.SetSelection(frm.m_eStrengthType == FormulaStrengthType.UNDEFINED ? s_arrStrengths.Length - 1 : (int)frm.m_eStrengthType);
			m_spnClock.SetSelection(frm.m_eClockType == FormulaClockType.UNDEFINED ? s_arrClocks.Length - 1 : (int)frm.m_eClockType);
		}

		protected override void SaveData()
		{
			var frm = Data.Formula;
			// Spinner positions are passed, not enum values. Because LoadData shows an undefined
			// choice as the last entry, opening and saving without a change stores anybody or any
			// clock in its place.
			frm.SetByCommandId(ChallengeFormula.COMMAND_STRENGTH, m_spnStrength.SelectedItemPosition, m_rating);
			frm.SetByCommandId(ChallengeFormula.COMMAND_CLOCK, m_spnClock.SelectedItemPosition, m_rating);
		}
	}
}
