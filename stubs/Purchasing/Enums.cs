// Stand-in for Unity IAP's enums as the game uses them: ProductType, PurchaseProcessingResult,
// PurchaseFailureReason, InitializationFailureReason.
namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	/// <summary>Why a purchase did not go through; the stand-in store answers PaymentDeclined.</summary>
	public enum PurchaseFailureReason
	{
		UserCancelled,
		PaymentDeclined
	}

	/// <summary>Why initialisation failed; the stand-in store always initialises.</summary>
	public enum InitializationFailureReason
	{
		PurchasingUnavailable
	}
}
