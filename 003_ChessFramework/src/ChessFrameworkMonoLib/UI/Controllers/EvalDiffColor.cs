/*
 * Maps an evaluation difference to a display color by looking it up in a descending table of
 * thresholds, each giving hue, saturation, lightness and alpha. Negative differences skip the
 * table. The invert flag mirrors the hue against the table's largest hue before conversion.
 */
using System.Drawing;
using System.Linq;
using FrameWork;

namespace ChessFrameworkMonoLib.UI.Controllers
{
	public static class EvalDiffColor
	{
		private class ColorStep
		{
		    public int EvalDif { get; set; }
		    public double H { get; set; }
		    public double S { get; set; }
		    public double L { get; set; }
		    public double A { get; set; }
        }
		
		/// <summary>
		/// Thresholds must stay in descending order, since the lookup takes the first step the
		/// difference reaches. The final 0 step makes sure every non-negative value finds a match.
		/// </summary>
		private static readonly ColorStep[] ColorSteps = new ColorStep[] {
            new ColorStep{EvalDif = 20000, H= 0, S=95, L=55, A=1.0},
            new ColorStep{EvalDif = 1000, H= 3, S=95, L=50, A=0.9},
            new ColorStep{EvalDif = 700, H= 4, S=95, L=48, A=0.9},
            new ColorStep{EvalDif = 400, H= 12, S=95, L=47, A=0.9},
            new ColorStep{EvalDif = 300, H= 14, S=95, L=46, A=0.9},
            new ColorStep{EvalDif = 250, H= 18, S=95, L=46, A=0.7},
            new ColorStep{EvalDif = 200, H= 19, S=95, L=45, A=0.9},
            new ColorStep{EvalDif = 170, H= 20, S=90, L=60, A=0.9},
            new ColorStep{EvalDif = 140, H= 24, S=90, L=60, A=0.9},
            new ColorStep{EvalDif = 120, H= 28, S=90, L=60, A=0.9},
            new ColorStep{EvalDif = 100, H= 30, S=90, L=60, A=0.9},
            new ColorStep{EvalDif = 90, H= 34, S=90, L=45, A=0.9},
            new ColorStep{EvalDif = 80, H= 38, S=90, L=45, A=0.7},
            new ColorStep{EvalDif = 70, H= 46, S=90, L=45, A=0.7},
            new ColorStep{EvalDif = 60, H= 50, S=90, L=45, A=0.7},
            new ColorStep{EvalDif = 50, H= 65, S=90, L=45, A=0.7},
            new ColorStep{EvalDif = 40, H= 70, S=90, L=45, A=0.55},
            new ColorStep{EvalDif = 30, H= 75, S=90, L=45, A=0.55},
            new ColorStep{EvalDif = 20, H= 80, S=90, L=45, A=0.55},
            new ColorStep{EvalDif = 15, H= 90, S=90, L=45, A=0.55},
            new ColorStep{EvalDif = 10, H= 100, S=90, L=45, A=0.55},
            new ColorStep{EvalDif = 7, H= 110, S=90, L=45, A=0.55},
            new ColorStep{EvalDif = 5, H= 115, S=90, L=42, A=0.7},
            new ColorStep{EvalDif = 0, H= 120, S=90, L=42, A=0.74},
		};
		
		/// <summary>
		/// Computed once from the table (120 here) and used as the mirror point for inverted hues.
		/// </summary>
		private static readonly double MaxHue = ColorSteps.Max(rs => rs.H);

        public static Color GetColor(int _diff, bool _invert)
        {
            if (_diff < 0)
	        {
	            return Color.DarkGreen;
	        }

	        // Example: 260 passes the thresholds from 20000 down to 300 and stops at 250, giving
	        // hue 18, saturation 95, lightness 46 and alpha 0.7. Any value at or above 20000 takes
	        // the first step.
	        var colorConsts = ColorSteps.First(rs => _diff >= rs.EvalDif);

            double h = colorConsts.H;

	        if (_invert)
	        {
	            // With hue 18, the inverted hue is 120 - 18 = 102.
	            h = MaxHue - h; 
	        }

            // Hue is passed as a fraction of 360, and saturation and lightness as fractions of
            // 100; for example, hue 18 becomes 18/360 = 0.05.
            return ColorScale.ColorFromHSLA(h / 360, colorConsts.S / 100, colorConsts.L / 100, colorConsts.A);
	    }
	}
}
