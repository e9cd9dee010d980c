// Stands in for the Android platform: Android.Graphics bitmaps (handing on to SkiaSharp: decode,
// scale, rotate, compress), colors and color filters (kept as values: drawing is not rebuilt),
// and Android.Text.Html / Android.Text.Style.StyleSpan.
using System;
using System.IO;
using System.Net;
using System.Text.RegularExpressions;
using Android.Content.Res;
using SkiaSharp;

namespace Android.Graphics
{
	public sealed class Bitmap : Java.Lang.Object
	{
		internal SKBitmap m_sk;
		// A drawable's blank placeholder keeps the drawable's id; a bitmap made of a size is blank.
		internal int m_resId;
		internal bool m_blank;

		internal Bitmap(SKBitmap sk) { m_sk = sk; }

		public enum CompressFormat { Jpeg = 0, Png = 1, Webp = 2 }
		public enum Config { Alpha8 = 1, Rgb565 = 3, Argb8888 = 5 }

		// Transparent, of this size.
		public static Bitmap CreateBitmap(int width, int height, Config config) => new Bitmap(new SKBitmap(width, height)) { m_blank = true };

		public int Width => m_sk.Width;
		public int Height => m_sk.Height;
		public bool IsRecycled { get; private set; }

		/// <summary>
		/// Only sets the flag and keeps the pixels usable, unlike Android, where recycling frees
		/// them and drawing the recycled bitmap afterwards throws.
		/// </summary>
		public void Recycle() => IsRecycled = true;

		public bool Compress(CompressFormat format, int quality, Stream stream)
			=> m_sk.Encode(stream, format switch
			{
				CompressFormat.Png => SKEncodedImageFormat.Png,
				CompressFormat.Webp => SKEncodedImageFormat.Webp,
				_ => SKEncodedImageFormat.Jpeg,
			}, quality);

		public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
			=> new Bitmap(src.m_sk.Resize(new SKImageInfo(dstWidth, dstHeight), filter ? new SKSamplingOptions(SKFilterMode.Linear) : SKSamplingOptions.Default));

		// The part (x, y, width, height) of the source, transformed by the matrix (null: none).
		public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
		{
			var mx = m?.m_sk ?? SKMatrix.Identity;
			var bounds = mx.MapRect(new SKRect(0, 0, width, height));
			var dst = new SKBitmap((int) Math.Round(bounds.Width), (int) Math.Round(bounds.Height));
			using (var canvas = new SKCanvas(dst))
			{
				canvas.Clear(SKColors.Transparent);
				canvas.SetMatrix(SKMatrix.CreateTranslation(-bounds.Left, -bounds.Top).PreConcat(mx));
				canvas.DrawBitmap(source.m_sk, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height));
			}
			return new Bitmap(dst);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				m_sk?.Dispose();
		}
	}

	public static class BitmapFactory
	{
		// Null for data that does not decode, as Android gives.
		public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
		{
			if (data == null || length <= 0)
				return null;
			var sk = SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
			return sk == null ? null : new Bitmap(sk);
		}

		public static Bitmap DecodeStream(Stream stream)
		{
			var mem = new MemoryStream();
			stream.CopyTo(mem);
			return DecodeByteArray(mem.GetBuffer(), 0, (int) mem.Length);
		}

		// A blank placeholder for a drawable the resources know, else null.
		public static Bitmap DecodeResource(Resources res, int id)
			=> ResTable.NameOf("drawable", id) == null ? null : new Bitmap(new SKBitmap(1, 1)) { m_resId = id };
	}

	public class Matrix : Java.Lang.Object
	{
		internal SKMatrix m_sk = SKMatrix.Identity;

		public bool PostRotate(float degrees)
		{
			m_sk = m_sk.PostConcat(SKMatrix.CreateRotationDegrees(degrees));
			return true;
		}

		public bool PostScale(float sx, float sy)
		{
			m_sk = m_sk.PostConcat(SKMatrix.CreateScale(sx, sy));
			return true;
		}
	}

	public class Rect : Java.Lang.Object
	{
		public Rect(int left, int top, int right, int bottom)
		{
			Left = left;
			Top = top;
			Right = right;
			Bottom = bottom;
		}

		public int Left { get; set; }
		public int Top { get; set; }
		public int Right { get; set; }
		public int Bottom { get; set; }
		public int Width() => Right - Left;
		public int Height() => Bottom - Top;
	}

	public struct Color
	{
		readonly int m_argb;

		public Color(int argb) { m_argb = argb; }

		public static Color DarkGreen => new Color(unchecked((int) 0xFF006400));
		public static Color Red => new Color(unchecked((int) 0xFFFF0000));

		public byte A => (byte) (m_argb >> 24);
		public byte R => (byte) (m_argb >> 16);
		public byte G => (byte) (m_argb >> 8);
		public byte B => (byte) m_argb;

		public static Color Argb(int alpha, int red, int green, int blue) => new Color((alpha & 0xFF) << 24 | (red & 0xFF) << 16 | (green & 0xFF) << 8 | blue & 0xFF);
		public int ToArgb() => m_argb;
		public static explicit operator int(Color c) => c.m_argb;
	}

	public enum TypefaceStyle { Normal = 0, Bold = 1, Italic = 2, BoldItalic = 3 }

	public class ColorFilter : Java.Lang.Object { }

	// A 4x5 matrix over (R, G, B, A, 1), as Android's ColorMatrix.
	public class ColorMatrixColorFilter : ColorFilter
	{
		public ColorMatrixColorFilter(float[] array) { Array = (float[]) array.Clone(); }
		public float[] Array { get; }
	}

	public static class PorterDuff
	{
		public enum Mode { Clear = 0, Src = 1, Dst = 2, SrcOver = 3, DstOver = 4, SrcIn = 5, DstIn = 6, SrcOut = 7, DstOut = 8, SrcAtop = 9, DstAtop = 10, Xor = 11, Multiply = 13 }
	}

	public class PorterDuffColorFilter : ColorFilter
	{
		public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
		{
			Color = color;
			Mode = mode;
		}

		public Color Color { get; }
		public PorterDuff.Mode Mode { get; }
	}
}

namespace Android.Graphics.Drawables.Shapes
{
	public abstract class Shape : Java.Lang.Object { }
}

namespace Android.Text
{
	public static class Html
	{
		// The text without its tags, entities decoded; <br> and </p> end lines. No spans.
		public static ISpanned FromHtml(string source)
		{
			string text = Regex.Replace(source ?? "", @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase);
			return new SpannableStringBuilder().Append(WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", "")));
		}
	}
}

namespace Android.Text.Style
{
	public class StyleSpan : Java.Lang.Object
	{
		public StyleSpan(Graphics.TypefaceStyle style) { Style = style; }
		public Graphics.TypefaceStyle Style { get; }
	}
}
