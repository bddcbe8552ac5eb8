// Stand-in for Unity IAP's ConfigurationBuilder and StandardPurchasingModule: collect the products the game
// configures for UnityPurchasing.Initialize.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public class StandardPurchasingModule
	{
		static StandardPurchasingModule instance;

		StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			if (instance == null)
			{
				instance = new StandardPurchasingModule();
			}
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		/// <summary>A product id added twice is kept once.</summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (!products.Exists(p => p.id == id))
			{
				products.Add(new ProductDefinition(id, type));
			}
			return this;
		}
	}
}
