/*
 * Turns hue, saturation, lightness and alpha into a System.Drawing colour by the usual HSL
 * formula; each channel reads one curve at a hue shifted by a third.
 */
using System;
using System.Drawing;

namespace ChessFrameworkMonoLib.UI.Controllers
{
	public static class ColorScale
	{
		/// <summary>
		/// Hue, saturation, lightness and alpha, each in 0..1, to a colour.
		/// </summary>
		public static Color ColorFromHSLA(double _h, double _s, double _l, double _a)
		{
			double q = _l < 0.5 ? _l * (1 + _s) : _l + _s - _l * _s, p = 2 * _l - q;
			Func<double, int> rgb = t =>
			{
				// Wraps the shifted hue into 0..1, so -0.2 acts as 0.8.
				t -= Math.Floor(t);
				double v = t < 1 / 6.0 ? p + (q - p) * 6 * t : t < 0.5 ? q : t < 2 / 3.0 ? p + (q - p) * (2 / 3.0 - t) * 6 : p;
				return (int)Math.Round(Math.Clamp(v, 0, 1) * 255);
			};
			return Color.FromArgb((int)Math.Round(Math.Clamp(_a, 0, 1) * 255), rgb(_h + 1 / 3.0), rgb(_h), rgb(_h - 1 / 3.0));
		}
	}
}
