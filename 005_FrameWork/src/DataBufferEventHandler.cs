/*
 * Callback signature for events whose payload is a DataBufferEventArgs.
 */
namespace FrameWork
{
	public delegate void DataBufferEventHandler(object _sender, DataBufferEventArgs _e);
}
