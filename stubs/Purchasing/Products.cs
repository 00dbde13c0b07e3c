// Stand-in of Unity IAP: products, their definitions, metadata and collection, as the store stand-in hands them out.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription,
	}

	public class ProductDefinition
	{
		public ProductDefinition(string id, ProductType type)
		{
			this.id = id;
			this.type = type;
		}

		public string id { get; private set; }

		public ProductType type { get; private set; }
	}

	/// <summary>
	/// What the store tells about a product. The stand-in store knows no prices or texts, so all
	/// three are null and the game shows its own fallback prices.
	/// </summary>
	public class ProductMetadata
	{
		public ProductMetadata(string priceString, string title, string description)
		{
			localizedPriceString = priceString;
			localizedTitle = title;
			localizedDescription = description;
		}

		public string localizedPriceString { get; private set; }

		public string localizedTitle { get; private set; }

		public string localizedDescription { get; private set; }
	}

	/// <summary>
	/// A product of the store. It has a receipt only after a paid purchase, which only a test's
	/// StandInStore.PayNextPurchase call can bring about.
	/// </summary>
	public class Product
	{
		internal Product(ProductDefinition definition)
		{
			this.definition = definition;
			metadata = new ProductMetadata(null, null, null);
		}

		public ProductDefinition definition { get; private set; }

		public ProductMetadata metadata { get; private set; }

		public string receipt { get; internal set; }

		public string transactionID { get; internal set; }

		public bool hasReceipt
		{
			get { return !string.IsNullOrEmpty(receipt); }
		}
	}

	public class ProductCollection
	{
		readonly Product[] products;
		readonly Dictionary<string, Product> byId = new Dictionary<string, Product>();

		internal ProductCollection(IEnumerable<Product> items)
		{
			List<Product> list = new List<Product>();
			foreach (Product p in items)
			{
				if (byId.ContainsKey(p.definition.id))
					continue;
				byId.Add(p.definition.id, p);
				list.Add(p);
			}
			products = list.ToArray();
		}

		public Product[] all
		{
			get { return products; }
		}

		/// <summary>The product with that id, or null when the store does not have it.</summary>
		public Product WithID(string id)
		{
			Product p;
			return id != null && byId.TryGetValue(id, out p) ? p : null;
		}
	}

	public class PurchaseEventArgs
	{
		internal PurchaseEventArgs(Product purchasedProduct)
		{
			this.purchasedProduct = purchasedProduct;
		}

		public Product purchasedProduct { get; private set; }
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending,
	}

	public enum PurchaseFailureReason
	{
		PaymentDeclined,
		ProductUnavailable,
		UserCancelled,
	}

	public enum InitializationFailureReason
	{
		NoProductsAvailable,
	}
}
