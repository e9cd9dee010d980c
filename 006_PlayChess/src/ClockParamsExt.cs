/*
 * Turns a clock setting into display text built from string resources, and falls back to the
 * rated-game text when no clock is set. The extension overload only swaps the argument order.
 */
using System;
using System.Text;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using ChessFrameWork;
using PlayChess;

public static class ClockParamsExt
{
    private static string           s_strClockFormat = null;
    private static string           s_strRatedText = null;
    public static string ToString(Context _ctx, ClockParams _clk)
    {
        // Both strings are loaded once, from the first context passed, and are cached statically.
        if (s_strClockFormat == null)
        {
            s_strClockFormat = _ctx.GetString(Resource.String.clkmember);   //"{0} mins, {1} sec";
            s_strRatedText = _ctx.GetString(Resource.String.ratedText); //"Rated game";
        }
        if ((_clk == null) || !_clk.IsDefined)
        {
            return s_strRatedText;
        }
        // For example, StartMins 5 and IncSecs 3 fill placeholders {0} and {1} in that order.
        return string.Format(s_strClockFormat, _clk.StartMins, _clk.IncSecs);
    }

    public static string ToString(this ClockParams _clk, Context _ctx)
    {
        return ToString(_ctx, _clk);
    }
}
