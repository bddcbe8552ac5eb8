// Stand-in for Unity IAP's Product, ProductDefinition, ProductMetadata, ProductCollection and
// PurchaseEventArgs: plain data as the stand-in store hands it out (blank metadata, no receipt until a test
// completes a purchase).
namespace UnityEngine.Purchasing
{
	public class ProductDefinition
	{
		internal ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; private set; }

		internal ProductType type { get; private set; }
	}

	public class ProductMetadata
	{
		internal ProductMetadata()
		{
			localizedPriceString = string.Empty;
			localizedTitle = string.Empty;
			localizedDescription = string.Empty;
			isoCurrencyCode = string.Empty;
			localizedPrice = 0m;
		}

		public string localizedPriceString { get; private set; }

		public string localizedTitle { get; private set; }

		public string localizedDescription { get; private set; }

		public string isoCurrencyCode { get; private set; }

		public decimal localizedPrice { get; private set; }
	}

	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata();
			availableToPurchase = true;
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; private set; }

		public bool availableToPurchase { get; private set; }

		/// <summary>Null until a purchase of it is processed.</summary>
		public string receipt { get; internal set; }
	}

	public class ProductCollection
	{
		internal ProductCollection(Product[] products)
		{
			all = products;
		}

		public Product[] all { get; private set; }
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}
}
