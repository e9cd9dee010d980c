/*
 * Callback signature for events that carry MessageArgs.
 */
namespace FrameWork
{
	public delegate void MessageHandler(object _sender, MessageArgs _e);
}
