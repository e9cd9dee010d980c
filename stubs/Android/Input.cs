// Stands in for the Android platform: Android.Views.MotionEvent (one pointer's touch events).
namespace Android.Views
{
	public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3 }

	// X and Y are in the pixels of the view the event is sent to.
	public sealed class MotionEvent : Java.Lang.Object
	{
		readonly float m_x, m_y;

		MotionEvent(MotionEventActions action, float x, float y)
		{
			Action = action;
			m_x = x;
			m_y = y;
		}

		public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent(action, x, y);

		public MotionEventActions Action { get; }
		public float GetX() => m_x;
		public float GetY() => m_y;
	}
}
