namespace FrameWork
{
	/// <summary>
	/// The server's answer to a purchase request: the product it booked.
	/// </summary>
	public class InAppPurchaseDataReply
	{
		public InAppPurchaseDataReply(CSocketsMessage _rMsg)
		{
			this.ProductID = _rMsg.GetRewindDataBuf().ReadString();
		}

		public string ProductID { get; private set; }
	}
}
