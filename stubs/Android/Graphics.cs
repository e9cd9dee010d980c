// Stands in for the Android platform: Android.Graphics.Drawables and Android.Text (spannable text).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;

namespace Android.Graphics.Drawables
{
	public abstract class Drawable : Java.Lang.Object
	{
		public ColorFilter ColorFilter { get; private set; }
		public void SetColorFilter(ColorFilter cf) => ColorFilter = cf;
	}

	public class BitmapDrawable : Drawable
	{
		public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
		public Bitmap Bitmap { get; }
	}
}

namespace Android.Text
{
	public enum SpanTypes { InclusiveExclusive = 17, InclusiveInclusive = 18, ExclusiveExclusive = 33, ExclusiveInclusive = 34 }

	public interface ISpanned : Java.Lang.ICharSequence
	{
		Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type);
		int GetSpanStart(Java.Lang.Object tag);
		int GetSpanEnd(Java.Lang.Object tag);
	}

	public interface ISpannable : ISpanned
	{
		void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags);
		void RemoveSpan(Java.Lang.Object what);
	}

	// Text with spans kept in order of setting; no layout.
	public class SpannableStringBuilder : Java.Lang.Object, ISpannable, Java.Lang.IAppendable
	{
		sealed class Span { public Java.Lang.Object What; public int Start, End; public SpanTypes Flags; }

		readonly StringBuilder m_text = new StringBuilder();
		readonly List<Span> m_spans = new List<Span>();

		public SpannableStringBuilder() { }

		public int Length() => m_text.Length;
		public char CharAt(int index) => m_text[index];
		public override string ToString() => m_text.ToString();

		/// <summary>
		/// Appended text never joins a span that ends at the text's end. On Android, a span with an
		/// inclusive end grows over text appended there.
		/// </summary>
		public SpannableStringBuilder Append(char text)
		{
			m_text.Append(text);
			return this;
		}

		public SpannableStringBuilder Append(string text)
		{
			m_text.Append(text);
			return this;
		}

		// The spans of spanned text come along, moved by the length before.
		public SpannableStringBuilder Append(Java.Lang.ICharSequence text)
		{
			int at = m_text.Length;
			m_text.Append(text?.ToString());
			if (text is ISpanned spanned)
				foreach (var o in spanned.GetSpans(0, text.Length(), null))
					m_spans.Add(new Span { What = o, Start = at + spanned.GetSpanStart(o), End = at + spanned.GetSpanEnd(o), Flags = SpanTypes.ExclusiveExclusive });
			return this;
		}

		Java.Lang.IAppendable Java.Lang.IAppendable.Append(char c) => Append(c);
		Java.Lang.IAppendable Java.Lang.IAppendable.Append(Java.Lang.ICharSequence s) => Append(s);

		public void Clear()
		{
			m_text.Clear();
			m_spans.Clear();
		}

		public void ClearSpans() => m_spans.Clear();

		public void SetSpan(Java.Lang.Object what, int start, int end, SpanTypes flags)
		{
			if (start < 0 || end < start || end > m_text.Length)
				throw new IndexOutOfRangeException($"setSpan ({start} ... {end}) ends beyond length {m_text.Length}");
			RemoveSpan(what);
			m_spans.Add(new Span { What = what, Start = start, End = end, Flags = flags });
		}

		public void RemoveSpan(Java.Lang.Object what) => m_spans.RemoveAll(s => s.What == what);

		// The spans touching [start, end], of the given class (null: all).
		public Java.Lang.Object[] GetSpans(int start, int end, Java.Lang.Class type)
			=> m_spans.Where(s => s.Start <= end && s.End >= start && (type == null || type.IsInstance(s.What))).Select(s => s.What).ToArray();

		public int GetSpanStart(Java.Lang.Object tag) => m_spans.FirstOrDefault(s => s.What == tag)?.Start ?? -1;
		public int GetSpanEnd(Java.Lang.Object tag) => m_spans.FirstOrDefault(s => s.What == tag)?.End ?? -1;
	}
}

namespace Android.Text.Style
{
	public enum SpanAlign { Bottom = 0, Baseline = 1 }

	public class ImageSpan : Java.Lang.Object
	{
		/// <summary>
		/// The alignment is ignored. Android's ImageSpan keeps it to place the image against the
		/// line.
		/// </summary>
		public ImageSpan(Bitmap b, SpanAlign verticalAlignment) { Drawable = new BitmapDrawable(b); }
		public Drawable Drawable { get; }
	}
}
