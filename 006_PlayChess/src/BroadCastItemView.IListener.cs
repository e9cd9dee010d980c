namespace PlayChess
{
	public partial class BroadCastItemView
	{
		/// <summary>
		/// Told of a tap on the row and of a tap or long press that asks for the row's menu.
		/// </summary>
		public interface IListener
		{
			void OnMoreClicked(BroadCastItemView _viw, Android.Views.View _viwAnchor);
			void OnItemClicked(BroadCastItemView _viw);
		}
	}
}
