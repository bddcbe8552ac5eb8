// Stand-in for Unity IAP's store controller (the IStoreController handed to OnInitialized): no payment is ever
// taken. InitiatePurchase answers, on a coming frame, OnPurchaseFailed(product, PaymentDeclined). Only a test's
// own call to CompletePurchaseForTest may make a purchase go through; nothing in the game or the stand-ins calls it.
using System;
using System.Collections.Generic;
using StandIns;

namespace UnityEngine.Purchasing
{
	public sealed class StandInStoreController : IStoreController
	{
		internal static StandInStoreController latest;

		readonly IStoreListener listener;
		readonly ProductCollection collection;
		readonly HashSet<Product> pending = new HashSet<Product>();
		internal readonly IExtensionProvider extensions = new StandInExtensionProvider();

		internal StandInStoreController(IStoreListener listener, List<ProductDefinition> definitions)
		{
			this.listener = listener;
			var products = new Product[definitions.Count];
			for (int i = 0; i < products.Length; i++)
			{
				products[i] = new Product(definitions[i]);
			}
			collection = new ProductCollection(products);
		}

		public ProductCollection products
		{
			get { return collection; }
		}

		public void InitiatePurchase(Product product)
		{
			FrameQueue.Pump().Post(() => listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined));
		}

		public void ConfirmPendingPurchase(Product product)
		{
			pending.Remove(product);
		}

		/// <summary>
		/// Only a test's own call may use this. Completes a purchase of the product with the given id in the
		/// store controller of the latest UnityPurchasing.Initialize: sets its receipt (the given JSON text, if
		/// any) and calls the listener's ProcessPurchase at once, returning its answer.
		/// </summary>
		public static PurchaseProcessingResult CompletePurchaseForTest(string productId, string receipt = null)
		{
			StandInStoreController controller = latest;
			if (controller == null)
			{
				throw new InvalidOperationException("UnityPurchasing.Initialize has not been called");
			}
			Product product = Array.Find(controller.collection.all, p => p.definition.id == productId);
			if (product == null)
			{
				throw new ArgumentException("No product configured with id " + productId, "productId");
			}
			product.receipt = receipt;
			PurchaseProcessingResult result = controller.listener.ProcessPurchase(new PurchaseEventArgs(product));
			if (result == PurchaseProcessingResult.Pending)
			{
				controller.pending.Add(product);
			}
			return result;
		}

		sealed class StandInExtensionProvider : IExtensionProvider
		{
		}
	}
}
