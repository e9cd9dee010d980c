/*
 * FilterActivity starts the filter editor with the filter to edit. FilterFragment edits the
 * filter's three masks: LoadData fills the text fields from Data, SaveData writes the trimmed
 * texts back, and InitControls hooks the Save and Cancel buttons to the base class's handlers.
 */
using Android.App;
using Android.Widget;
using ChessFrameWork;
using VellaZa.MonoDroid.Utils;
using Fragment = Android.Support.V4.App.Fragment;

namespace PlayChess
{
	/// <summary>
	/// Edits the white, black and event masks of a broadcast filter.
	/// </summary>
	[Activity(Label = "@string/TIT_FILTER")]
	[CBActivityExt(TitleResIID = Resource.String.TIT_FILTER)]
	public class FilterActivity : CBEditorActivity<BroadCastFilter, FilterFragment>
	{
		public static void StartActivityForResult(Fragment _host, int _reqCode, BroadCastFilter _filter)
		{
			// No extra intent setup is passed here, unlike in FormulaActivity, which adds the
			// player's rating.
			StartActivityForResult<FilterActivity>(_host, _reqCode, _filter, null);
		}
	}

	[CBFragmentExt(ContentViewIId = Resource.Layout.filter_edit, CustomView = "ready_cancel_custom_view")]
	public class FilterFragment : CBEditorFragmentExt<BroadCastFilter>
	{
		[View(Resource.Id.editWhiteMask)]
		private EditText m_edtWhite;
		[View(Resource.Id.editBlackMask)]
		private EditText m_edtBlack;
		[View(Resource.Id.editEventMask)]
		private EditText m_edtEvent;
		[View(Resource.Id.BTN_SAVE)]
		private Android.Views.View m_btnSave;
		[View(Resource.Id.BTN_CANCEL)]
		private Android.Views.View m_btnCancel;

		protected override void InitControls(Android.Views.View _viwRoot)
		{
			base.InitControls(_viwRoot);
			m_btnSave.Click += OnSaveClick;
			m_btnCancel.Click += OnCancelClick;
		}

		protected override void LoadData()
		{
			m_edtWhite.Text = Data.WhiteMask;
			m_edtBlack.Text = Data.BlackMask;
			m_edtEvent.Text = Data.EventMask;
		}

		/// <summary>
		/// An empty field leaves its mask unset.
		/// </summary>
		protected override void SaveData()
		{
			Data.WhiteMask = Mask(m_edtWhite);
			Data.BlackMask = Mask(m_edtBlack);
			Data.EventMask = Mask(m_edtEvent);
		}

		private static string Mask(EditText _edt)
		{
			// Trimming comes first, so a field holding only spaces also leaves the mask null.
			// Example: "  " gives null, and " ab* " gives "ab*".
			string str = _edt.Text.Trim();
			return str.Length == 0 ? null : str;
		}
	}
}
