/*
 * Draws one challenge row. It inflates a layout, fills the fields tagged with View from it, and
 * forwards clicks to its listener. Each assignment to Item redraws the row: it sets the clock
 * text, and the title with any invite-status suffix removed and the rating appended. It picks an
 * icon by rating type and tints it by the challenge's direction and whether it is rated.
 */
using System;
using System.Linq;
using ChessUI;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork;

using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;
using Android.Widget;


namespace PlayChess
{
    class ChallengeItemView : FrameLayout
    {
        /// <summary>
        /// The unrated incoming and outgoing tints use alpha 128, so they appear half-transparent;
        /// a rated, color-refused challenge gets no tint.
        /// </summary>
        static readonly ColorFilter s_filtOutgoingRated     = BitmapUtil.GetFillAll((int)Color.DarkGreen);
        static readonly ColorFilter s_filtIncomingRated     = BitmapUtil.GetFillAll((int)Color.Red);
        static readonly ColorFilter s_filtDimmed            = BitmapUtil.GetAlphaFilter(0.5f);
        static readonly ColorFilter s_filtOutgoingUnrated   = BitmapUtil.GetFillAll((int)Color.Argb(128, 0x00, 0x80, 0x00));
        static readonly ColorFilter s_filtIncomingUnrated   = BitmapUtil.GetFillAll((int)Color.Argb(128, 0xff, 0x00, 0x00));

        ChallengeItem                   m_item;

        [View(Resource.Id.ID_TXT_TIME)]
        TextView                        m_txtTime;

        [View(Resource.Id.ID_TXT_DESCR)]
        TextView                        m_txtDescr;

        [View(Resource.Id.ID_IMG_RATED)]
        ImageView                       m_imgRated;

        IListener                       m_listener;

        /// <summary>
        /// Computed once for all rows; StripSuffix tries these in order.
        /// </summary>
        static readonly string[]    s_arrSuffixes  =   
                    ResManager.InviteStatus.Suffixes(ChallengeRoles.Challenger).ToArray();

        public ChallengeItemView(Context _ctx)
        :
        base(_ctx)
        {
            InitControls();
        }

        void InitControls()
        {
            View viwCtl   =   null;

            using (LayoutInflater infl  =   LayoutInflater.From(Context))
            {
                viwCtl    =   
                    infl.Inflate(Resource.Layout.challenge_item, this, false);
            }

            // Fills the fields tagged with View from the inflated layout, so it must run before
            // UpdateView touches them.
            this.Inject(viwCtl);

            // Handlers go on the inflated child, which fills this frame, rather than on the frame
            // itself.
            viwCtl.Click        +=   OnClick;
            viwCtl.LongClick    +=   OnLongClick;

            AddView(viwCtl);
        }

        void OnLongClick(object _sender, View.LongClickEventArgs _e)
        {
        }

        void OnClick(object _sender, EventArgs _e)
        {
            // Listener must be assigned before the row can be clicked, because it is called
            // without a null check.
            Listener.OnSelected(m_item);
        }

        /// <summary>
        /// Removes the first listed suffix that sits at the very end of the string, ignoring case,
        /// then trims. For example, "Name abc" with suffix "ABC" gives "Name". A match elsewhere in
        /// the string is left alone, and at most one suffix is removed.
        /// </summary>
        string StripSuffix(string _str)
        {
            foreach (string strSuff in s_arrSuffixes)
            {
                var to =    _str.LastIndexOf(strSuff, StringComparison.OrdinalIgnoreCase);

                if (to >= 0)
                {
                    if (to + strSuff.Length == _str.Length)
                    {
                        _str =   _str.Substring(0, to);
                        _str =   _str.Trim();
                        break;
                    }
                }
            }

            return _str;
        }

        internal static bool IsColorRefused(ChallengeItem _itm)
        {
            return _itm.eType == CHListItemType.ChallengedWithColorRefused;
        }

        /// <summary>
        /// ChallengeRefused counts as outgoing, along with OutgoingChall.
        /// </summary>
        internal static bool IsOutgoing(ChallengeItem _itm)
        {
            if (_itm.eType != CHListItemType.ChallengeRefused)
            {
                return _itm.eType == CHListItemType.OutgoingChall;
            }
            return true;
        }

        /// <summary>
        /// ChallengeOffer counts as incoming, along with Challenged.
        /// </summary>
        internal static bool IsIncoming(ChallengeItem _itm)
        {
            if (_itm.eType != CHListItemType.ChallengeOffer)
            {
                return _itm.eType == CHListItemType.Challenged;
            }
            return true;
        }

        void UpdateView()
        {
            m_txtTime.Text      =   m_item.ClockParams.ToString(Context);

            string strTit       =   StripSuffix(m_item.Title);
            int    nRating      =   m_item.ChallengerRating;

            string strDesc      =   strTit;

            // A rating of zero or less is left out of the text.
            if (nRating > 0)
            {
                strDesc           +=    string.Format(" ({0})", nRating);
            }
            
            m_txtDescr.Text     =   strDesc;

            int     idDraw      =   0;

            var    ratetype     =   m_item.RatingType;

            // When the item has no rating type, it falls back to the type derived from a defined
            // clock.
            if (ratetype == RatingType.NONE)
            {
                if (m_item.ClockParams != null)
                {
                    if (m_item.ClockParams.IsDefined)
                    {
                        ratetype = m_item.ClockParams.HumanRatingType;
                    }
                }
            }

            // Any rating type not listed here leaves idDraw at 0.
            if (ratetype == RatingType.SLOW)
            {
                idDraw      =   Resource.Drawable.rapid;
            }
            else if (ratetype == RatingType.BULLET)
            {
                idDraw      =   Resource.Drawable.lwscup;
            }
            else if (ratetype == RatingType.BLITZ)
            {
                idDraw      =   Resource.Drawable.blitz;
            }

            ColorFilter     filt    =   null;

            // The order of these checks decides which tint wins. A color-refused item is checked
            // first, and any item matching no branch keeps a null filter.
            if (IsColorRefused(m_item))
            {
                filt            =   m_item.Rated ? null : s_filtDimmed;
            }
            else if (IsIncoming(m_item))
            {
                filt            =   m_item.Rated ? s_filtIncomingRated : s_filtIncomingUnrated;
            }
            else if (IsOutgoing(m_item))
            {
                filt    =   m_item.Rated ? s_filtOutgoingRated : s_filtOutgoingUnrated;
            }

            m_imgRated.SetImageResource(idDraw);
            m_imgRated.SetColorFilter(filt);
        }

        public ChallengeItem Item
        {
            get
            {
                return m_item;
            }
            set
            {
                // Setting Item redraws at once, so the injected views must already exist, which
                // the constructor ensures.
                m_item = value;
                UpdateView();
            }
        }

        public IListener Listener
        {
            get
            {
                return m_listener;
            }
            set
            {
                m_listener = value;
            }
        }

        public interface IListener
        {
            void OnSelected(ChallengeItem _itm);
        }
    }
}
