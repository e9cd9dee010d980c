/*
 * Draws one account row: its UID, its portrait and the nation flag with the country name. Init
 * inflates the layout, injects the marked child views and forwards taps, long presses and the
 * action button to the host fragment with the row's Position. Set fills every field and redraws
 * once, while each single property setter redraws on its own.
 */
using System;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Widget;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using FrameWork;

namespace PlayChess
{
	class AcctView : FrameLayout
	{
		private int m_idx;

		private string m_strUID;
		private byte[] m_bytPic;
		private PlayerRankType m_ePrName;
		private CBNCode m_eNation;

		[View(Resource.Id.idivActionIndicator)]
		private ImageButton ivActionIndicator;
		[View(Resource.Id.idviwAcctNo)]
		private TextView tvAcctNo;
		[View(Resource.Id.idviwDetails)]
		private TextView tvDetails;
		[View(Resource.Id.idviwPortrait)]
		private ImageView ivPicture;

		private AccountsFragment m_hostFragment;

		public AcctView(Context context) : base(context)
		{
			this.Init();
		}
		private void Init()
		{
			View view = null;
			using (LayoutInflater infl = LayoutInflater.From(Context))
			{
				view = infl.Inflate(Resource.Layout.acct_4, null, false);
			}
			// Injector fills the [View] fields from the inflated layout, so it must run before the
			// handlers are attached to ivActionIndicator.
			Injector.Inject(this, view);
			ivActionIndicator.Click += OnDispMnu;
			view.Click += OnClick;
			view.LongClick += OnLongClick;
			AddView(view);
		}

		private void OnClick(object _sender, EventArgs _args)
		{
			ParentFragment.OnItemClicked(Position, this);
		}
		private void OnLongClick(object _sender, View.LongClickEventArgs _args)
		{
			OnDispMnu(_sender, _args);
			// Marking the long press handled consumes it, so it opens the menu without also
			// counting as a click.
			_args.Handled = true;
		}

		private void OnDispMnu(object _sender, EventArgs _args)
		{
			ParentFragment.ShowItemMenu(Position, this, ivActionIndicator);
		}

		public string AcctNo
		{
			get
			{
				return m_strUID;
			}
			set
			{
				m_strUID = value;
				OnSet();
			}
		}

		public PlayerRankType Rank
		{
			get
			{
				return m_ePrName;
			}

			set
			{
				m_ePrName = value;
				OnSet();
			}
		}

		public byte[] Portrait
		{
			get
			{
				return m_bytPic;
			}

			set
			{
				m_bytPic = value;
				OnSet();
			}
		}

		public int Position { get => m_idx; set => m_idx = value; }

		private void OnSet()
		{
			// Nothing is drawn until a UID is present; Rank or Portrait values set earlier are
			// stored and shown at the next OnSet.
			if (m_strUID == null)
				return;

			tvAcctNo.Text = m_strUID;

			var bmp = new Android.Graphics.Drawables.BitmapDrawable(UpicPretify.Pretify(Context, m_bytPic));
			// Every row except position 0 gets a black-and-white filter at 0.5, so Position must
			// be set before this runs.
			if (Position != 0) 
				bmp.SetColorFilter(BitmapUtil.GetRGB2BWLightFilter(0.5f));
			ivPicture.SetImageDrawable(bmp);

			string country = FlagUtil.GetNation(Context, m_eNation);

			SpannableStringBuilder bld = new SpannableStringBuilder();
			FlagUtil.AddFlagToSpannable(Context, bld, m_eNation, false);
			bld.Append(' ');
			bld.Append(country);

			tvDetails.SetText(bld, TextView.BufferType.Spannable);
		}

		public void Set(int _i, string _strUID, byte[] _bytPic, PlayerRankType _ePrName, CBNCode _eCode)
		{
			Position = _i;
			// The fields are assigned directly instead of through the properties, so OnSet runs
			// once instead of once per field.
			m_strUID = _strUID;
			m_bytPic = _bytPic;
			m_ePrName = _ePrName;
			m_eNation = _eCode;

			OnSet();
		}

		public AccountsFragment ParentFragment
		{
			get => m_hostFragment; set => m_hostFragment = value;
		}
	}
}
