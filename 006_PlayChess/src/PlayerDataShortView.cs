/*
 * Compound view that inflates its own layout and shows a player's picture, user ID and full name.
 * Fields marked with View are filled by Inject during construction. Setting Picture or PlayerData
 * reloads the display. Set assigns both with a single reload and treats an empty picture array as
 * no picture.
 */
#region

using System;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using VellaZa.MonoDroid;
using VellaZa.MonoDroid.UIR.Views;
using VellaZa.MonoDroid.Utils;
using ChessFrameWork;
using FrameWork;

#endregion

namespace PlayChess
{
    public class PlayerDataShortView : FrameLayout
    {
	    [View(Resource.Id.plViewName)] private TextView m_pTxtUID;

	    #region Members

		[View(Resource.Id.plN)] private TextView m_pTxtName;
		private TextView m_txtInfo;
		[View(Resource.Id.imgPlayer_Png)] private ImageView m_pImgPlayer;
		private ChessCBPlayerData m_pPlData;
		private byte[] m_arrPic;

	    #endregion

	    #region Construction

	    public PlayerDataShortView(Context context, IAttributeSet attrs)
		    : base(context, attrs)
	    {
		    Init();
	    }

	    public PlayerDataShortView(Context context, IAttributeSet attrs, int defStyle)
		    : base(context, attrs, defStyle)
	    {
		    Init();
	    }

	    /// <summary>
	    /// The layout is attached to this view, and Inject must run after inflation so the
	    /// View-marked fields exist before LoadData uses them.
	    /// </summary>
	    private void Init()
	    {
		    var inflater = LayoutInflater.From(Context);
		    using (inflater)
		    {
				inflater.Inflate(Resource.Layout.PlayChess_PlayerDataShortView, this, true);
				this.Inject();
		    }
	    }

	    #endregion

        public void LoadData()
        {
            // The picture is handled independently of the player data. No picture shows the Empty
            // drawable.
            if (this.m_arrPic != null)
            { 
                var bmp = BitmapUtil.LoadBitmap(this.m_arrPic);
                this.m_pImgPlayer.SetImageBitmap(bmp);
            }
            else
                this.m_pImgPlayer.SetImageResource(Resource.Drawable.Empty);

			// With no player data, the text views keep whatever they showed before.
			if (m_pPlData != null)
			{
				this.m_pTxtUID.Text = this.m_pPlData.UID;

				// The separator is inserted only when both parts are present. For example, first
				// "Ann" and last "Lee" join with the separator, while an empty first name and last
				// "Lee" gives just "Lee".
				string szInfo = this.m_pPlData.FirstName;
				if (!String.IsNullOrEmpty(this.m_pPlData.LastName))
				{
					if (!String.IsNullOrEmpty(szInfo))
						szInfo += A.MH.T(654);
					szInfo += this.m_pPlData.LastName;
				}
				m_pTxtName.Text = szInfo;
			}
        }

		/// <summary>
		/// Each setter reloads the view at once; unlike Set, the Picture setter keeps an empty
		/// array as given.
		/// </summary>
		public byte[] Picture { get { return m_arrPic; } set { m_arrPic = value; LoadData(); } }

		public ChessCBPlayerData PlayerData { get { return m_pPlData; } set { m_pPlData = value; LoadData(); } }

		public void Set(ChessCBPlayerData _plData, byte[] _arrPic)
		{
			m_pPlData = _plData;
			m_arrPic = _arrPic;
			if (this.m_arrPic != null)
			{
				// An empty array becomes null, so LoadData shows the Empty drawable instead of
				// decoding zero bytes.
				if (this.m_arrPic.Length == 0)
					this.m_arrPic = null;
			}
			LoadData();
		}
    }
}
