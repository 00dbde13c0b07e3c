// Stand-in of Unity IAP: the store answers every purchase unpaid (OnPurchaseFailed); only a test's StandInStore.PayNextPurchase makes one purchase pay.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
	public interface IPurchasingModule
	{
	}

	public class StandardPurchasingModule : IPurchasingModule
	{
		static StandardPurchasingModule instance;

		StandardPurchasingModule()
		{
		}

		public static StandardPurchasingModule Instance()
		{
			if (instance == null)
				instance = new StandardPurchasingModule();
			return instance;
		}
	}

	public class ConfigurationBuilder
	{
		internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

		ConfigurationBuilder()
		{
		}

		public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
		{
			return new ConfigurationBuilder();
		}

		/// <summary>Adds a product; a second product with the same id is ignored.</summary>
		public ConfigurationBuilder AddProduct(string id, ProductType type)
		{
			if (!products.Exists(p => p.id == id))
				products.Add(new ProductDefinition(id, type));
			return this;
		}
	}

	public interface IStoreListener
	{
		void OnInitializeFailed(InitializationFailureReason error);

		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);

		void OnPurchaseFailed(Product i, PurchaseFailureReason p);

		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
	}

	public interface IStoreController
	{
		ProductCollection products { get; }

		void InitiatePurchase(string productId);

		void ConfirmPendingPurchase(Product product);
	}

	public interface IStoreExtension
	{
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public abstract class UnityPurchasing
	{
		/// <summary>
		/// Calls the listener's OnInitialized at once with a controller that holds the builder's
		/// products (OnInitializeFailed when the builder has none).
		/// </summary>
		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			if (builder.products.Count == 0)
			{
				listener.OnInitializeFailed(InitializationFailureReason.NoProductsAvailable);
				return;
			}
			List<Product> products = new List<Product>();
			foreach (ProductDefinition definition in builder.products)
				products.Add(new Product(definition));
			StandInStoreController controller = new StandInStoreController(listener, new ProductCollection(products));
			listener.OnInitialized(controller, controller);
		}
	}

	/// <summary>
	/// The one switch that lets a purchase pay. Tests call it; game code, settings and the
	/// environment never do.
	/// </summary>
	public static class StandInStore
	{
		static string nextReceipt;
		static int transactionCount;

		/// <summary>
		/// The next InitiatePurchase calls ProcessPurchase with its product carrying this receipt
		/// (instead of OnPurchaseFailed). Applies to one purchase only.
		/// </summary>
		public static void PayNextPurchase(string receipt)
		{
			if (receipt == null)
				throw new ArgumentNullException("receipt");
			nextReceipt = receipt;
		}

		internal static bool TakeReceipt(out string receipt, out string transactionId)
		{
			receipt = nextReceipt;
			nextReceipt = null;
			if (receipt == null)
			{
				transactionId = null;
				return false;
			}
			transactionCount++;
			transactionId = "standin-transaction-" + transactionCount;
			return true;
		}
	}

	class StandInStoreController : IStoreController, IExtensionProvider, IAppleExtensions
	{
		readonly IStoreListener listener;
		readonly ProductCollection collection;
		readonly List<Product> pending = new List<Product>();

		internal StandInStoreController(IStoreListener listener, ProductCollection collection)
		{
			this.listener = listener;
			this.collection = collection;
		}

		public ProductCollection products
		{
			get { return collection; }
		}

		/// <summary>
		/// Ends in OnPurchaseFailed (PaymentDeclined; ProductUnavailable for an unknown id) unless a
		/// test armed StandInStore.PayNextPurchase.
		/// </summary>
		public void InitiatePurchase(string productId)
		{
			Product product = collection.WithID(productId);
			if (product == null)
			{
				Debug.Log("Store stand-in: unknown product " + productId);
				listener.OnPurchaseFailed(new Product(new ProductDefinition(productId, ProductType.Consumable)), PurchaseFailureReason.ProductUnavailable);
				return;
			}
			string receipt;
			string transactionId;
			if (!StandInStore.TakeReceipt(out receipt, out transactionId))
			{
				Debug.Log("Store stand-in: " + productId + " not paid");
				listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
				return;
			}
			product.receipt = receipt;
			product.transactionID = transactionId;
			if (listener.ProcessPurchase(new PurchaseEventArgs(product)) == PurchaseProcessingResult.Pending && !pending.Contains(product))
				pending.Add(product);
		}

		public void ConfirmPendingPurchase(Product product)
		{
			pending.Remove(product);
		}

		public T GetExtension<T>() where T : IStoreExtension
		{
			return this is T extension ? extension : default(T);
		}

		/// <summary>Reports success with nothing restored: no ProcessPurchase follows.</summary>
		public void RestoreTransactions(Action<bool> callback)
		{
			if (callback != null)
				callback(true);
		}
	}
}
