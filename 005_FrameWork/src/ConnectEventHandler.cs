/*
 * Callback signature for connection events that carry ConnectArgs, as raised by OnLobbyConnect.
 */
namespace FrameWork
{
	public delegate void ConnectEventHandler(object sender, ConnectArgs e);
}
