/*
 * Draws one broadcast game row with three parts: a bold line with the title and the black player,
 * followed by the result; an event line with flag, name, dates and round; and an urgency dot.
 * Setting BroadCast rebuilds both reused spannable builders and the dot in DispHeader. A tap goes
 * to the optional IListener as OnItemClicked. A long press or the popup button goes to it as
 * OnMoreClicked, and nothing happens when no listener is set.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork;

namespace PlayChess
{
	public partial class BroadCastItemView : FrameLayout
	{
		private int m_idx;
		private ClientGameItem m_broadcast;

		[View(Resource.Id.idviwClock2)]
		private TextView m_tvEvent;
		[View(Resource.Id.idviwClock1)]
		private TextView m_tvPlayers;
		[View(Resource.Id.idviwUrgency)]
		private ImageView m_ivUrgency;
		[View(Resource.Id.idviwPopup)]
		private ImageButton m_popup;

		/// <summary>
		/// Both builders are reused across rebindings and emptied at the start of DispHeader.
		/// </summary>
		private Android.Text.SpannableStringBuilder m_players = new Android.Text.SpannableStringBuilder();
		private Android.Text.SpannableStringBuilder m_event = new Android.Text.SpannableStringBuilder();

		private IListener m_listener;

		public BroadCastItemView(Context _ctx) : base(_ctx)
		{
			this.Init();
		}
		private void Init()
		{
			View view = null;
			using (LayoutInflater infl = Context.GetSystemService(Context.LayoutInflaterService).JavaCast<LayoutInflater>())
			{
				view = infl.Inflate(Resource.Layout.broadcast2, null, false);
			}
			Injector.Inject(this, view);
			view.Click += OnClick;
			view.LongClick += OnLongClick;
			m_popup.Click += OnDispMnu;
			AddView(view);
		}

		/// <summary>
		/// One shared half-alpha filter dims the dot of every finished game.
		/// </summary>
		private static readonly ColorFilter s_cfDimmed = BitmapUtil.GetAlphaFilter(0.5f);

		private void OnDispMnu(object _sender, EventArgs _e)
		{
			IListener l = Listener;
			l?.OnMoreClicked(this, m_popup);
		}
		private void OnLongClick(object _sender, View.LongClickEventArgs _e)
		{
			IListener l = Listener;
			l?.OnMoreClicked(this, m_popup);
		}
		private void OnClick(object _sender, EventArgs e)
		{
			IListener l = Listener;
			l?.OnItemClicked(this);
		}
		private void DispHeader()
		{
			// Spans are cleared as well as the text, so a bold span left from the previous game
			// does not remain.
			m_players.ClearSpans();
			m_players.Clear();
			if (!string.IsNullOrEmpty(m_broadcast.Title))
				m_players.Append(m_broadcast.Title);
			if (!string.IsNullOrEmpty(m_broadcast.m_strBlack))
			{
				m_players.Append('-');
				m_players.Append(m_broadcast.m_strBlack);
			}
			Android.Text.Style.StyleSpan b = new Android.Text.Style.StyleSpan(Android.Graphics.TypefaceStyle.Bold);
			// For example, title "A" and black player "B" give "A-B", with all three characters
			// bold. Because the span is exclusive at its end, a result appended after the space
			// stays plain.
			m_players.SetSpan(b, 0, m_players.Length(), Android.Text.SpanTypes.InclusiveExclusive);

			if (m_broadcast.m_eGameResult != GameResult.GAME_UNFINISHED)
			{
				m_players.Append(' ');
				m_players.Append(m_broadcast.m_eGameResult.ToDisplayString());
			}

			m_tvPlayers.SetText(m_players, TextView.BufferType.Spannable);

			FlagUtil.ClearFlag(m_event);
			m_event.ClearSpans();
			m_event.Clear();

			string evnt = m_broadcast.m_strTourn;

			string name = null, country = null, dates = null;
			// When the tournament string splits into name, country and dates, they are shown after
			// a flag. Otherwise the raw string is shown, and an empty string leaves the line
			// empty.
			if (ClientGameItem.Split(evnt, out name, out country, out dates))
			{
				FlagUtil.AddFlagToSpannable(Context, m_event, country, false);
				m_event.Append(' ');
				m_event.Append(name);
				m_event.Append(Resources.GetString(Resource.String.MSG_dates));
				m_event.Append(dates);
			}
			else if (!string.IsNullOrEmpty(evnt))
			{
				m_event.Append(evnt);
			}

			// Round text is added only when there is event text and the first round number is
			// nonzero. For example, round 3 and game 2 append MSG_round formatted with 3, then
			// MSG_game formatted with 2, then ')'.
			if (m_event.Length() > 0)
			{
				if (m_broadcast.m_nRound1 != 0)
				{
					m_event.Append(string.Format(Resources.GetString(Resource.String.MSG_round), m_broadcast.m_nRound1));
					if (m_broadcast.m_nRound2 != 0)
						m_event.Append(string.Format(Resources.GetString(Resource.String.MSG_game), m_broadcast.m_nRound2));
					m_event.Append(')');
				}
			}
			m_tvEvent.SetText(m_event, TextView.BufferType.Spannable);

			int icon = 0;
			if (m_broadcast.Important)
				icon = Resource.Drawable.dot_b_red;
			else
				icon = Resource.Drawable.dot_b_white;

			m_ivUrgency.SetImageResource(icon);
			// The filter is set or cleared explicitly because a reused view may still carry the
			// previous game's dimming.
			if (m_broadcast.m_eGameResult != GameResult.GAME_UNFINISHED)
				m_ivUrgency.SetColorFilter(s_cfDimmed);
			else
				m_ivUrgency.SetColorFilter(null);

		}
		public ClientGameItem BroadCast
		{
			get => m_broadcast;
			set
			{
				m_broadcast = value;
				DispHeader();
			}
		}
		public int Position { get => m_idx; set => m_idx = value; }
		public IListener Listener { get => m_listener; set => m_listener = value; }
	}
}
