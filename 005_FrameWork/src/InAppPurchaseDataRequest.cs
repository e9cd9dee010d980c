namespace FrameWork
{
	/// <summary>
	/// Asks the server to book a store purchase for a user.
	/// </summary>
	public class InAppPurchaseDataRequest
	{
		public InAppPurchaseDataRequest(string _strUID, string _strProductID)
		{
			this.m_strUID = _strUID;
			this.m_strProductID = _strProductID;
		}

		public CSocketsMessage GetSocketsMessage()
		{
			CSocketsMessage aMsg = new CSocketsMessage(SocketsMessageType.INAPPPURCHASE);
			aMsg.GetPDataBuf().WriteString(this.m_strUID);
			aMsg.GetPDataBuf().WriteString(this.m_strProductID);
			return aMsg;
		}

		private readonly string m_strUID;

		private readonly string m_strProductID;
	}
}
