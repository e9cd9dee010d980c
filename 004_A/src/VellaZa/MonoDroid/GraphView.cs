using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;

namespace VellaZa.MonoDroid
{
	/// <summary>
	/// A line of values over x = 0, 1, 2 ...; undefined without values.
	/// </summary>
	public class Serie
	{
		public Serie( int[] _values, int _nColor, float _fWidth)
		{
			Values = _values;
			Color = _nColor;
			Width = _fWidth;
		}

		public int[] Values { get; private set; }
		public int Color { get; private set; }
		public float Width { get; private set; }

		public bool Defined
		{
			get { return Values != null && Values.Length > 0; }
		}

		public float MinX
		{
			get { return 0; }
		}

		public float MaxX
		{
			get { return Defined ? Values.Length - 1 : 0; }
		}
	}

	/// <summary>
	/// A graph of series over the x range MinX..MaxX (null: the range of the series). Its
	/// ContentDescription holds the values of each series in that range, a series a line.
	/// OnZoom reports a zoom by the given factor (a pinch, which the stand-in has none of).
	/// </summary>
	public class GraphView : View
	{
		readonly ObservableCollection<Serie> m_series = new ObservableCollection<Serie>();
		float? m_fMinX, m_fMaxX;

		public GraphView( Context _ctx) : base( _ctx)
		{
			m_series.CollectionChanged += (_s, _e) => Refresh();
		}

		public GraphView( Context _ctx, IAttributeSet _attrs) : base( _ctx, _attrs)
		{
			m_series.CollectionChanged += (_s, _e) => Refresh();
		}

		public event EventHandler<float> OnZoom;

		/// <summary>
		/// Opaque dark blue, as Android colours are written: 0xAARRGGBB.
		/// </summary>
		public int DefaultColor { get; set; } = unchecked( (int) 0xFF00008B);
		public float DefaultWidth { get; set; } = 2f;

		public IList<Serie> Series
		{
			get { return m_series; }
		}

		public float? MinX
		{
			get { return m_fMinX; }
			set { m_fMinX = value; Refresh(); }
		}

		public float? MaxX
		{
			get { return m_fMaxX; }
			set { m_fMaxX = value; Refresh(); }
		}

		void Refresh()
		{
			ContentDescription = string.Join( "\n", m_series.Where( _s => _s.Defined).Select( _s =>
				string.Join( " ", _s.Values.Where( (_v, _x) => (m_fMinX == null || _x >= m_fMinX) && (m_fMaxX == null || _x <= m_fMaxX)))));
		}
	}
}
