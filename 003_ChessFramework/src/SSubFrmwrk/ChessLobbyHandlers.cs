/*
 * Callback signatures for lobby events: a followed game item, wrapped chat stream data, and plain
 * lobby notifications.
 */
using FrameWork;
using System.Net.Sockets;

namespace ChessFrameWork.SSubFrmwrk
{
    public delegate void FollowedGameHandler(ChessLobbyManager _mgr, ClientGameItem _itm);
    public delegate void ChatHandler(ChessLobbyManager _mgr, FrameWork.TMessageArgs<CBChatStreamData> _args);
    public delegate void ChessLobbyEventHandler(ChessLobbyManager _sender);
}
