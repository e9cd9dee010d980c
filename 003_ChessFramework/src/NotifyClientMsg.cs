/*
 * Wraps a socket notification: its kind is taken from the message's integer value at construction,
 * and a single int payload is read later from the data buffer.
 */
using FrameWork;

namespace ChessFrameWork
{
	public class NotifyClientMsg : SocketMessageable
	{
	    private int _data;
		private readonly NotifyClientMsgType _notifyType;

		public NotifyClientMsg( CSocketsMessage _msg )
		    : base( _msg )
        {
		    this._notifyType = (NotifyClientMsgType) _msg.IntVal;
		}

		public override bool ReadFromDataBuffer( DataBuffer _pDataBuf )
        {
            Data = _pDataBuf.ReadInt();
            return true;
        }

        public int Data
	    {
	        get { return _data; }
	        private set { _data = value; }
	    }

		public NotifyClientMsgType NotifyType
		{
			get { return _notifyType; }
		}
	}
}
