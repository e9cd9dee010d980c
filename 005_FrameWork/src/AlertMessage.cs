namespace FrameWork
{
	/// <summary>
	/// A text the server sends to be shown to the user.
	/// </summary>
	public class AlertMessage
	{
		public AlertMessage(CSocketsMessage _rMsg)
		{
			this.Message = _rMsg.GetRewindDataBuf().ReadString();
		}

		public string Message { get; private set; }
	}
}
