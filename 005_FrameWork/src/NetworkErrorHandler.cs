/*
 * Callback signature for reporting a SocketError along with its sender.
 */
using System.Net.Sockets;


namespace FrameWork
{
	public delegate void NetworkErrorHandler(object _sender, SocketError _err);
}
