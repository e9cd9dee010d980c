/*
 * Declares playback speed levels, and a clock view that raises OnTimeOverstepped as a plain
 * EventHandler event.
 */
using System;
using System.Reflection;

namespace ChessFrameWork.UIControllers
{
    public enum PlaySpeed
    {
        None,
        VerySlow,
        Slow,
        Normal,
        Fast,
        VeryFast
    }

    [DefaultMemberAttribute("Item")]
    public interface IClockView : IGameView
    {
        event EventHandler OnTimeOverstepped;
    }
}
