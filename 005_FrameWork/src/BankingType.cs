/*
 * Payment methods, with None standing for no method chosen.
 */
namespace FrameWork
{
	public enum BankingType
	{
		None,
		CreditCard,
		BankDraft,
		Invoice,
		CollectOnDelivery
	}
}
