/*
 * Requests the game list for one group as a REQUESTGAMELIST user message.
 */
using FrameWork;

namespace ChessFrameWork
{
	public class RequestGameList : SimpleMessage
	{
		public RequestGameList(int _group) : base(UserDataMsgType.REQUESTGAMELIST,_group)
		{}
	}
}
