// Stand-in for Unity IAP (UnityEngine.Purchasing): the store listener API; its store answers every purchase as failed.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { NonConsumable }

    public enum InitializationFailureReason { }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum PurchaseProcessingResult { Complete }

    public interface IPurchasingModule { }

    public interface IExtensionProvider { }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public class Product
    {
        internal string id;
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs() { }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    /// The products that the store is set up to sell.
    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new Product { id = id });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// False: every purchase answers failed (not paid). Internal: only the tests' own call sets it true.
        internal static bool AnswerPaid;

        /// Sets the store up at once and hands its controller to the listener.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store { listener = listener, products = builder.products };
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;
            internal List<Product> products;

            public void InitiatePurchase(string productId)
            {
                bool paid = AnswerPaid;
                Host.Print("Store: purchase of " + productId + (paid ? " paid" : " not paid"));
                if (paid)
                    listener.ProcessPurchase(new PurchaseEventArgs());
                else
                    listener.OnPurchaseFailed(products.Find(p => p.id == productId), PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
