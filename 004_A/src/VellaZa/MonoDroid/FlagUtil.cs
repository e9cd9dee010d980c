/*
 * Loads flag bitmaps from drawable resources named after country codes and puts them into
 * spannable text as image spans. ClearFlag removes those spans and recycles their bitmaps, so text
 * that reuses a builder calls it before adding a new flag.
 */
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Style;
using Java.Lang;
using FrameWork;


namespace VellaZa.MonoDroid
{
	public static class FlagUtil
	{
		/// <summary>
		/// Java class object used as the type filter when ClearFlag asks the builder for its image
		/// spans.
		/// </summary>
		static Class ImageSpanClass = Java.Lang.Class.FromType( typeof( ImageSpan));
		public static Bitmap GetFlag( Context _ctx, CBNCode _nat, bool _big = false)
		{
			string str = GetFlagResName( _nat, _big);
			int n = _ctx.GetResId( str, "drawable");
			// Returns null when no drawable with that name exists.
			if ( n == 0)
				return null;
			return Android.Graphics.BitmapFactory.DecodeResource( _ctx.Resources, n);
		}


		public static string GetFlagResName( CBNCode  _nat, bool _big = false)
		{
			// Swaps the "CBN_" prefix of the enum name for "flag_" or "bflag_" (big) and
			// lowercases the result to form the resource name.
			return _nat.ToString().Replace( "CBN_", _big ? "bflag_" : "flag_" ).ToLowerInvariant();
		}

		public static string GetNation( Context _ctx, CBNCode _nat)
		{
			return _ctx.GetResString( _nat.ToString());
		}


		public static void AddFlagToSpannable( Android.Content.Context _ctx, SpannableStringBuilder _bld, CBNCode _nat, bool _big = false)
		{
			int nStartBlock = _bld.Length();
			// The placeholder space is appended even when there is no bitmap, so the text that
			// follows always sits after one extra character.
			_bld.Append( ' ');
			
			var bmp = GetFlag( _ctx, _nat, _big);
			if ( bmp == null)
				return;

			// The span covers only the placeholder character, and the image is aligned to the text
			// baseline.
			_bld.SetSpan( new Android.Text.Style.ImageSpan( bmp, SpanAlign.Baseline), nStartBlock, nStartBlock + 1, SpanTypes.InclusiveExclusive);
		}


		public static void AddFlagToSpannable( Android.Content.Context _ctx, SpannableStringBuilder _bld, string _strIOC, bool _big = false)
		{
			var nat = CBNation.ParseIOC( _strIOC);
			AddFlagToSpannable( _ctx, _bld, nat, _big);
		}


		public static void ClearFlag( SpannableStringBuilder _sb)
		{
			foreach ( var o in _sb.GetSpans( 0, _sb.Length(), ImageSpanClass))
			{
				var img = (ImageSpan) o;
				var dr = img.Drawable;
				if ( dr is BitmapDrawable)
				{
					Bitmap bmp = ( (BitmapDrawable) dr).Bitmap;
					// Recycling frees the bitmap's pixels, so a span's bitmap must not be drawn
					// after this.
					if ( bmp != null)
						bmp.Recycle();
				}
				_sb.RemoveSpan( o);
			}
		}

	}
}
