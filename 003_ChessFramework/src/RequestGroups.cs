/*
 * Requests groups with a socket-level REQUESTGROUPS message carrying a group number.
 */
using FrameWork;

namespace ChessFrameWork
{
	public class RequestGroups : SimpleMessage
	{
		public RequestGroups(int _group) : base(SocketsMessageType.REQUESTGROUPS,_group)
		{}
	}
}
