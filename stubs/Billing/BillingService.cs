// Stands in for the play.billing.v3 in-app billing library (the store's billing service cannot be
// had here). It connects, lists no purchases, and answers every purchase as not bought: nothing
// here can make an account paid.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;

namespace play.billing.v3
{
	public interface IPlayListener
	{
		void Connected();
		void Disconnected();
	}

	public class Purchase
	{
		public int PurchaseState { get; set; }
		public long PurchaseTime { get; set; }
		public string Sku { get; set; }
		public string Token { get; set; }
	}

	public abstract class Request
	{
		protected Request(int _nId) { Id = _nId; }
		public int Id { get; private set; }
	}

	public class GetPurchases : Request
	{
		public GetPurchases(string _strType, int _nId) : base(_nId) { Type = _strType; }
		public string Type { get; private set; }
	}

	public class Buy : Request
	{
		public Buy(string _strSku, int _nId, string _strType, string _strPayload) : base(_nId) { Sku = _strSku; Type = _strType; }
		public string Sku { get; private set; }
		public string Type { get; private set; }
	}

	public class ConsumePurchase : Request
	{
		public ConsumePurchase(Purchase _purchase, int _nId) : base(_nId) { Purchase = _purchase; }
		public Purchase Purchase { get; private set; }
	}

	public class Response
	{
		// The store's codes: 0 OK, 1 user canceled, 7 item already owned, 8 item not owned.
		public const int RESULT_OK = 0;
		public const int RESULT_USER_CANCELED = 1;
		public const int RESULT_ITEM_NOT_OWNED = 8;

		public int ResponseCode { get; set; }
		public bool Success { get { return ResponseCode == RESULT_OK; } }
		public List<Purchase> PurchasedItems { get; set; }
		public Purchase Purchase { get; set; }
	}

	public class RenewSubscriptionAnswer
	{
		public int ResponseCode { get; set; }
		public override string ToString() { return "ResponseCode=" + ResponseCode; }
	}

	public class BillingService : IDisposable
	{
		readonly IPlayListener m_listener;
		bool m_bConnected;

		public BillingService(Activity _act, IPlayListener _listener, string _strPublicKey)
		{
			m_listener = _listener;
		}

		public Task<bool> Connect()
		{
			m_bConnected = true;
			m_listener.Connected();
			return Task.FromResult(true);
		}

		// No purchase is ever owned; a purchase is never bought, so there is nothing to consume.
		public Task<Response> SendRequest(Request _req)
		{
			if (!m_bConnected)
				throw new InvalidOperationException("Billing service not connected");
			if (_req is GetPurchases)
				return Task.FromResult(new Response { ResponseCode = Response.RESULT_OK, PurchasedItems = new List<Purchase>() });
			if (_req is Buy)
				return Task.FromResult(new Response { ResponseCode = Response.RESULT_USER_CANCELED });
			return Task.FromResult(new Response { ResponseCode = Response.RESULT_ITEM_NOT_OWNED });
		}

		// No store activity is ever started, so no result is the service's.
		public bool HandleActivityResult(int _nRequestCode, int _nResultCode, Intent _data)
		{
			return false;
		}

		public void Dispose()
		{
			if (!m_bConnected)
				return;
			m_bConnected = false;
			m_listener.Disconnected();
		}
	}
}
