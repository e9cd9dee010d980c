using System;
using System.IO;
using Android.Content;
using Android.Graphics;
using Android.Text;

namespace VellaZa.MonoDroid.Utils
{
	public static class BitmapUtil
	{
		/// <summary>
		/// Grey, lightened by the factor (0: as grey as the colors, 1: white).
		/// </summary>
		public static ColorFilter GetRGB2BWLightFilter( float _fLight)
		{
			float g = 1 - _fLight, add = 255 * _fLight;
			return new ColorMatrixColorFilter( new float[] {
				0.299f * g, 0.587f * g, 0.114f * g, 0, add,
				0.299f * g, 0.587f * g, 0.114f * g, 0, add,
				0.299f * g, 0.587f * g, 0.114f * g, 0, add,
				0, 0, 0, 1, 0 });
		}

		/// <summary>
		/// The alpha scaled by the factor.
		/// </summary>
		public static ColorFilter GetAlphaFilter( float _fAlpha)
		{
			return new ColorMatrixColorFilter( new float[] {
				1, 0, 0, 0, 0,
				0, 1, 0, 0, 0,
				0, 0, 1, 0, 0,
				0, 0, 0, _fAlpha, 0 });
		}

		/// <summary>
		/// Every drawn pixel in this color.
		/// </summary>
		public static ColorFilter GetFillAll( int _nColor)
		{
			return new PorterDuffColorFilter( new Color( _nColor), PorterDuff.Mode.SrcAtop);
		}

		/// <summary>
		/// Null for no bytes or bytes that are no image.
		/// </summary>
		public static Bitmap LoadBitmap( byte[] _arr)
		{
			return _arr == null ? null : BitmapFactory.DecodeByteArray( _arr, 0, _arr.Length);
		}

		/// <summary>
		/// Decodes the image, takes the part in the rectangle (null: all), scales it down so that
		/// neither side exceeds the maximum (filtered when asked) and turns it clockwise by the
		/// degrees.
		/// </summary>
		public static Bitmap LoadBitmap( Stream _stream, int _nRotate, Rect _rcCrop, int _nMaxSize, bool _bFilter)
		{
			Bitmap bmp = BitmapFactory.DecodeStream( _stream);
			if ( bmp == null)
				return null;
			Rect rc = _rcCrop ?? new Rect( 0, 0, bmp.Width, bmp.Height);
			float fScale = Math.Min( 1f, (float) _nMaxSize / Math.Max( rc.Width(), rc.Height()));
			var mx = new Matrix();
			mx.PostScale( fScale, fScale);
			mx.PostRotate( _nRotate);
			using ( bmp)
				return Bitmap.CreateBitmap( bmp, rc.Left, rc.Top, rc.Width(), rc.Height(), mx, _bFilter);
		}

		/// <summary>
		/// The bitmap as JPEG.
		/// </summary>
		public static byte[] ToByteArray( Bitmap _bmp)
		{
			using ( var mem = new MemoryStream())
			{
				_bmp.Compress( Bitmap.CompressFormat.Jpeg, 90, mem);
				return mem.ToArray();
			}
		}

		public static bool IsDisposed( this Bitmap _bmp)
		{
			return _bmp.Handle == IntPtr.Zero;
		}
	}

	public static class UpicPretify
	{
		private const int BLANK_SIZE = 64;

		/// <summary>
		/// The user's picture; a blank one when there is none or it is no image.
		/// </summary>
		public static Bitmap Pretify( Context _ctx, byte[] _arrPic)
		{
			return BitmapUtil.LoadBitmap( _arrPic) ?? Bitmap.CreateBitmap( BLANK_SIZE, BLANK_SIZE, Bitmap.Config.Argb8888);
		}
	}

	public static class CBEmo
	{
		/// <summary>
		/// The message as spannable text; no emoticon images ship with the library (EmoRes), so
		/// none is put in.
		/// </summary>
		public static Java.Lang.ICharSequence Emoji( Context _ctx, string _strMsg)
		{
			return new SpannableStringBuilder().Append( _strMsg ?? "");
		}
	}
}
