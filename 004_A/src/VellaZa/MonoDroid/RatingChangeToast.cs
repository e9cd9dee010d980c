using Android.Content;
using Android.Widget;
using ChessFrameWork;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// Tells the change of a rating as a toast: "BLITZ 1580 -> 1596 (+16)".
	/// </summary>
	public class RatingChangeToast
	{
		readonly Context m_ctx;
		readonly string m_strText;

		public RatingChangeToast( Context _ctx, RatingType _type, int _nOld, int _nNew)
		{
			m_ctx = _ctx;
			m_strText = _type + " " + _nOld + " -> " + _nNew + " (" + (_nNew - _nOld).ToString( "+0;-0;0") + ")";
		}

		public void Show()
		{
			Toast.MakeText( m_ctx, m_strText, ToastLength.Short).Show();
		}
	}
}
