// Stand-in for Unity IAP's UnityPurchasing (Initialize): billing is not rebuilt. On a coming frame the
// listener's OnInitialized gets a StandInStoreController whose products are those configured, with blank
// metadata; every purchase answers unpaid (OnPurchaseFailed with PaymentDeclined).
using StandIns;

namespace UnityEngine.Purchasing
{
	public static class UnityPurchasing
	{
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			var controller = new StandInStoreController(listener, builder.products);
			StandInStoreController.latest = controller;
			FrameQueue.Pump().Post(() => listener.OnInitialized(controller, controller.extensions));
		}
	}
}
