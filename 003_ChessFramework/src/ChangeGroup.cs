using FrameWork;

namespace ChessFrameWork
{
	/// <summary>
	/// This message sent to notify server new group of a player
	/// </summary>
	public class ChangeGroup : SimpleMessage
	{
		/// <summary>
		/// The group id is sent as the message value.
		/// </summary>
		public ChangeGroup(int _group)
            : base(SocketsMessageType.CHANGEGROUP,_group)
        {
        }
	}
}
