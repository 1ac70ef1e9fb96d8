// Billing stand-in for Unity IAP (UnityEngine.Purchasing): no store is reached. Initialize answers
// OnInitialized with the products the builder added; a purchase is declined as unpaid unless a
// test's own call has set approvePurchases, then ProcessPurchase is answered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
	public enum ProductType
	{
		Consumable,
		NonConsumable,
		Subscription
	}

	public enum InitializationFailureReason
	{
		PurchasingUnavailable,
		NoProductsAvailable,
		AppNotKnown
	}

	public enum PurchaseFailureReason
	{
		PurchasingUnavailable,
		PaymentDeclined,
		UserCancelled,
		Unknown
	}

	public enum PurchaseProcessingResult
	{
		Complete,
		Pending
	}

	public interface IStoreExtension
	{
	}

	public interface IAppleExtensions : IStoreExtension
	{
		void RestoreTransactions(Action<bool> callback);
	}

	public interface IExtensionProvider
	{
		T GetExtension<T>() where T : IStoreExtension;
	}

	public interface IStoreController
	{
		ProductCollection products { get; }
		void InitiatePurchase(Product product);
	}

	public interface IStoreListener
	{
		void OnInitialized(IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed(InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
		void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
	}

	public static class AppleAppStore
	{
		public const string Name = "AppleAppStore";
	}

	public static class GooglePlay
	{
		public const string Name = "GooglePlay";
	}

	public class IDs : IEnumerable
	{
		internal Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add(string id, params string[] stores)
		{
			foreach (string store in stores)
				byStore[store] = id;
		}

		public IEnumerator GetEnumerator()
		{
			return byStore.GetEnumerator();
		}
	}

	public class StandardPurchasingModule
	{
		public static StandardPurchasingModule Instance()
		{
			return new StandardPurchasingModule();
		}
	}

	public class ConfigurationBuilder
	{
		internal List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance(StandardPurchasingModule module)
		{
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
		{
			// The product type and store IDs are dropped, and each product's store ID is its own
			// ID.
			products.Add(new Product(id));
			return this;
		}
	}

	public class ProductDefinition
	{
		public string id;
		public string storeSpecificId;
	}

	public class ProductMetadata
	{
		/// <summary>
		/// Stays empty; the real store fills in the localised price.
		/// </summary>
		public string localizedPriceString = string.Empty;
	}

	public class Product
	{
		public ProductDefinition definition;
		public ProductMetadata metadata = new ProductMetadata();
		public bool availableToPurchase = true;

		internal Product(string id)
		{
			definition = new ProductDefinition { id = id, storeSpecificId = id };
		}
	}

	public class ProductCollection
	{
		internal List<Product> all;

		public Product WithID(string id)
		{
			return all.FirstOrDefault(p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs
	{
		public Product purchasedProduct { get; private set; }

		internal PurchaseEventArgs(Product product)
		{
			purchasedProduct = product;
		}
	}

	public static class UnityPurchasing
	{
		/// <summary>
		/// Off: every purchase is declined. Only a test's own call sets it.
		/// </summary>
		public static bool approvePurchases;

		public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
		{
			// Answers at once, inside this call; Unity IAP answers later, once the store replies.
			listener.OnInitialized(new Store(listener, builder.products), new Store(listener, builder.products));
		}

		private class Store : IStoreController, IExtensionProvider
		{
			private IStoreListener listener;

			public ProductCollection products { get; private set; }

			public Store(IStoreListener listener, List<Product> all)
			{
				this.listener = listener;
				products = new ProductCollection { all = all };
			}

			public void InitiatePurchase(Product product)
			{
				if (approvePurchases)
					listener.ProcessPurchase(new PurchaseEventArgs(product));
				else
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
			}

			public T GetExtension<T>() where T : IStoreExtension
			{
				return default(T);
			}
		}
	}
}
