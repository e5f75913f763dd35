// Stands in for Plugin.InAppBilling: the phone's store billing. The store here sells the products
// of its own catalogue but takes no payment, so a purchase asked for is not completed and there
// are no past purchases.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Plugin.InAppBilling
{
    public static class CrossInAppBilling
    {
        public static bool IsSupported => true;

        public static InAppBillingImplementation Current { get; } = new InAppBillingImplementation();
    }

    public class InAppBillingImplementation
    {
        /// <summary>
        /// The products the store sells: id, kind, price as shown and price in millionths.
        /// </summary>
        static readonly List<(string id, ItemType type, string price, long micros)> catalogue = new List<(string, ItemType, string, long)>
        {
            ("premium.monthly", ItemType.Subscription, "£4.99", 4990000),
            ("premium.quarterly", ItemType.Subscription, "£11.99", 11990000),
            ("premium.yearly", ItemType.Subscription, "£29.99", 29990000)
        };

        public Task<bool> ConnectAsync(bool enablePendingPurchases)
        {
            return Task.FromResult(true);
        }

        public Task DisconnectAsync()
        {
            return Task.CompletedTask;
        }

        public Task<IEnumerable<InAppBillingProduct>> GetProductInfoAsync(ItemType itemType, string[] productIds)
        {
            return Task.FromResult(catalogue.Where(p => p.type == itemType && productIds.Contains(p.id)).Select(p => new InAppBillingProduct { ProductId = p.id, LocalizedPrice = p.price, MicrosPrice = p.micros }));
        }

        /// <summary>
        /// Null, as for a purchase the user did not complete: no payment can be made here.
        /// </summary>
        public Task<InAppBillingPurchase> PurchaseAsync(string productId, ItemType itemType)
        {
            return Task.FromResult<InAppBillingPurchase>(null);
        }

        public Task FinalizePurchaseAsync(string purchaseToken)
        {
            return Task.CompletedTask;
        }

        public Task<IEnumerable<InAppBillingPurchase>> GetPurchasesAsync(ItemType itemType)
        {
            return Task.FromResult(Enumerable.Empty<InAppBillingPurchase>());
        }
    }

    public enum ItemType
    {
        InAppPurchase,
        Subscription
    }

    public enum PurchaseState
    {
        Purchased,
        Deferred
    }

    public enum PurchaseError
    {
        AppStoreUnavailable,
        BillingUnavailable,
        PaymentInvalid,
        PaymentNotAllowed
    }

    public class InAppBillingProduct
    {
        public string ProductId { get; set; }

        public string LocalizedPrice { get; set; }

        public long MicrosPrice { get; set; }
    }

    public class InAppBillingPurchase
    {
        public string ProductId { get; set; }

        public PurchaseState State { get; set; }

        public string PurchaseToken { get; set; }
    }

    public class InAppBillingPurchaseException : Exception
    {
        public InAppBillingPurchaseException(PurchaseError error) : base(error.ToString())
        {
            PurchaseError = error;
        }

        public PurchaseError PurchaseError { get; }
    }
}
