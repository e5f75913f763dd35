/*
 * Wraps the in-app billing plugin for buying and reading premium subscriptions. GetProductIds
 * supplies each platform's product IDs and item types, and both MakePurchase and GetItems use
 * them. Every method that talks to the store connects first and disconnects in a finally block.
 * That closes the connection on every path that reaches the try, including early returns inside
 * it. A deferred purchase leaves its product ID under the "pendingPurchase" secure-storage key.
 * CheckForPendingPurchase later looks for that ID among completed purchases, clears the key and
 * finalizes the purchase. Android receipts are JSON built from purchases, while iOS receipts come
 * from an IReceipt dependency service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Plugin.InAppBilling;
using GalviZa.Objects;
using Newtonsoft.Json;

namespace GalviZa.Helpers
{
    public static class PaymentHandling
    {
        /// <summary>
        /// Android gets three subscription IDs. Every other platform gets three subscriptions plus
        /// one ID sold as a one-off in-app purchase, so GetItems only requests in-app products off
        /// Android.
        /// </summary>
        public static Dictionary<string, ItemType> GetProductIds()
        {
            if (DeviceInfo.Platform == DevicePlatform.Android)
            {
                return new Dictionary<string, ItemType>
                {
                    {
                        "premium.monthly",
                        ItemType.Subscription
                    },
                    {
                        "premium.quarterly",
                        ItemType.Subscription
                    },
                    {
                        "premium.yearly",
                        ItemType.Subscription
                    }
                };
            }
            else
            {
                return new Dictionary<string, ItemType>
                {
                    {
                        "com.mibenix.TeachMeAnatomy.sub.gold",
                        ItemType.Subscription
                    },
                    {
                        "com.mibenix.TeachMeAnatomy.sub.gold.quarterly",
                        ItemType.Subscription
                    },
                    {
                        "com.mibenix.TeachMeAnatomy.sub.gold.yearly",
                        ItemType.Subscription
                    },
                    {
                        "com.mibenix.TeachMeAnatomy.sub.gold.lifetime",
                        ItemType.InAppPurchase
                    },
                };
            }
        }

        /// <summary>
        /// Reports failure through the response rather than by throwing. Error 102 means billing is
        /// unsupported, 101 an unknown product ID, 104 an unexpected exception, and 103 a purchase
        /// in a state other than null, Deferred or Purchased. On success the message holds either
        /// the pending notice or the receipt from GetReceipt.
        /// </summary>
        public static async Task<ServerResponse> MakePurchase(string productId)
        {

            if (!CrossInAppBilling.IsSupported)
            {
                return new ServerResponse() { success = false, message = "Purchase cancelled. Error 102" };
            }

            var productIds = GetProductIds();

            // The lookup uses the dictionary's default ordinal comparer, so the ID must match a
            // GetProductIds key exactly, including case.
            if (!productIds.ContainsKey(productId))
            {
                return new ServerResponse() { success = false, message = "Purchase cancelled. Error 101" };
            }

            var billing = CrossInAppBilling.Current;
            try
            {
                var connected = await billing.ConnectAsync(true);
                if (!connected)
                {

                    // This return is inside the try, so the finally block still calls
                    // DisconnectAsync even though connecting failed.
                    return new ServerResponse() { success = false, message = "It looks like you are not currently online." };
                }

                // The item type sent to the store comes from the same dictionary, so a
                // subscription ID is always bought as a subscription.
                var purchase = await billing.PurchaseAsync(productId, productIds[productId]);

                //Check for null
                if (purchase == null)
                {
                    //User was cancelled
                    return new ServerResponse() { success = false, message = "Purchase cancelled." };
                }
                else if (purchase.State == PurchaseState.Deferred)
                {
                    // A deferred payment is not finalized here. Storing the ID lets
                    // CheckForPendingPurchase finalize it once the store reports it as purchased,
                    // and this method still returns success.
                    await SecureStorage.SetAsync("pendingPurchase", productId);
                    return new ServerResponse() { success = true, message = "Your payment is pending, once completed you will be upgraded to premium." };
                }
                else if (purchase.State == PurchaseState.Purchased)
                {
                    // The purchase is finalized before the receipt is read. If either step throws,
                    // a catch block turns it into a failed response.
                    await billing.FinalizePurchaseAsync(purchase.PurchaseToken);
                    string receiptData = await GetReceipt();
                    return new ServerResponse() { success = true, message = receiptData };
                }
            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                HandlePurchaseError(purchaseEx);
                return new ServerResponse() { success = false, message = "Purchase cancelled." };
            }
            catch (System.Exception)
            {
                return new ServerResponse() { success = false, message = "Purchase cancelled. Error 104" };
            }
            finally
            {
                await billing.DisconnectAsync();
            }

            // Reached only when the store returns a purchase whose state is neither Deferred nor
            // Purchased.
            return new ServerResponse() { success = false, message = "Purchase cancelled. Error 103" };
        }

        /// <summary>
        /// Returns whatever product details could be fetched, subscriptions first and then in-app
        /// products. The list is empty when billing is unsupported, the connection fails or an
        /// outer error is caught.
        /// </summary>
        public static async Task<List<InAppBillingProduct>> GetItems()
        {
            if (!CrossInAppBilling.IsSupported)
            {
                return new List<InAppBillingProduct>();
            }

            var billing = CrossInAppBilling.Current;
            try
            {
                var productIds = GetProductIds();

                var connected = await billing.ConnectAsync(true);
                if (!connected)
                {
                    return new List<InAppBillingProduct>();
                }

                var subItemIds = new List<string>();
                var normalKeys = new List<string>();
                // Splits the IDs by item type because GetProductInfoAsync is called with one type
                // at a time.
                foreach (var productId in productIds)
                {
                    if (productId.Value == ItemType.Subscription)
                    {
                        subItemIds.Add(productId.Key);
                    }
                    else if (productId.Value == ItemType.InAppPurchase)
                    {
                        normalKeys.Add(productId.Key);
                    }
                }

                var subItems = new List<InAppBillingProduct>();
                // Each ID is fetched on its own, so one failing lookup drops only that product. On
                // Android this loop covers all three IDs.
                foreach (string normal in subItemIds)
                {
                    try
                    {
                        var normalItems = await billing.GetProductInfoAsync(ItemType.Subscription, new string[] { normal });
                        // If the store returns no details, indexing [0] throws, the empty catch
                        // swallows it and the product is simply left out of the result.
                        subItems.Add(normalItems.ToList()[0]);
                    }
                    catch (Exception)
                    {
                    }
                }
                // Only has IDs to fetch off Android, where GetProductIds lists one in-app purchase
                // ID.
                foreach (string normal in normalKeys)
                {
                    try
                    {
                        var normalItems = await billing.GetProductInfoAsync(ItemType.InAppPurchase, new string[] { normal });
                        subItems.Add(normalItems.ToList()[0]);
                    }
                    catch (Exception)
                    {
                    }
                }

                return subItems;

            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                HandlePurchaseError(purchaseEx);
            }
            catch (System.Exception)
            {
            }
            finally
            {
                await billing.DisconnectAsync();
            }
            return new List<InAppBillingProduct>();
        }

        /// <summary>
        /// Maps four store errors to user-facing text; any other PurchaseError yields an empty
        /// string.
        /// </summary>
        public static string HandlePurchaseError(InAppBillingPurchaseException pEx)
        {
            //User Messages
            string alertMessage = string.Empty;

            switch (pEx.PurchaseError)
            {
                case PurchaseError.AppStoreUnavailable:
                    alertMessage = "Currently the app store seems to be unavailble. Try again later.";
                    break;
                case PurchaseError.BillingUnavailable:
                    alertMessage = "Billing seems to be unavailable, please try again later.";
                    break;
                case PurchaseError.PaymentInvalid:
                    alertMessage = "Payment seems to be invalid, please try again.";
                    break;
                case PurchaseError.PaymentNotAllowed:
                    alertMessage = "Payment does not seem to be enabled/allowed, please try again.";
                    break;
            }

            if (string.IsNullOrWhiteSpace(alertMessage))
            {
                return "";
            }
            return alertMessage;
        }
        /// <summary>
        /// On iOS it returns the receipt service's value without reading the stored key. Elsewhere
        /// it returns the JSON object {"id1": productId, "id2": token} for the stored pending
        /// product once the store shows it as purchased. It returns "" when nothing is pending,
        /// billing is unavailable, no match is found or an error is caught.
        /// </summary>
        public static async Task<string> CheckForPendingPurchase()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                var service = DependencyService.Get<Interfaces.IReceipt>();
                return service.Get();
            }
            else
            {
                string productId = await SecureStorage.GetAsync("pendingPurchase");
                // Null means the key was never written, and "" means it was cleared after an
                // earlier match.
                if (productId == null || productId.Length == 0)
                {
                    return "";
                }

                if (!CrossInAppBilling.IsSupported)
                {
                    return "";
                }

                var billing = CrossInAppBilling.Current;
                try
                {
                    var connected = await billing.ConnectAsync(true);
                    if (!connected)
                    {
                        return "";
                    }

                    // In-app purchases are queried only when the subscription list is empty. While
                    // any subscription is present, a pending in-app ID cannot be matched.
                    var purchases = await billing.GetPurchasesAsync(ItemType.Subscription);

                    if (purchases.ToList().Count == 0)
                    {
                        purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
                    }

                    List<InAppBillingPurchase> purchasesList = purchases.ToList();
                    // Reversing makes the loop check the list from its last entry, and the first
                    // purchased match ends the search.
                    purchasesList.Reverse();
                    foreach (var purchase in purchasesList)
                    {
                        if (purchase.ProductId == productId && purchase.State == PurchaseState.Purchased)
                        {
                            // The key is cleared before finalizing. If finalizing throws, the
                            // exception is swallowed, "" is returned and the key stays cleared.
                            await SecureStorage.SetAsync("pendingPurchase", "");
                            await billing.FinalizePurchaseAsync(purchase.PurchaseToken);
                            // Example: a pending "premium.monthly" found as purchased with token T
                            // serializes to {"id1":"premium.monthly","id2":"T"}.
                            return JsonConvert.SerializeObject(new { id1 = purchase.ProductId, id2 = purchase.PurchaseToken });
                        }
                    }

                }
                catch (InAppBillingPurchaseException purchaseEx)
                {
                    HandlePurchaseError(purchaseEx);
                }
                catch (System.Exception)
                {
                }
                finally
                {
                    await billing.DisconnectAsync();
                }

                return "";
            }
        }

        /// <summary>
        /// Builds the Android receipt as a JSON array of {id1, id2} objects, one per purchase in
        /// the Purchased state. It uses the same subscription-then-in-app fallback as
        /// CheckForPendingPurchase. It returns "[]" when nothing is purchased, but "" when billing
        /// is unsupported, the connection fails or an error is caught.
        /// </summary>
        public static async Task<string> GetPurchases()
        {
            if (!CrossInAppBilling.IsSupported)
            {
                return "";
            }

            var billing = CrossInAppBilling.Current;
            try
            {

                var connected = await billing.ConnectAsync(true);
                if (!connected)
                {
                    return "";
                }

                var purchases = await billing.GetPurchasesAsync(ItemType.Subscription);

                if (purchases.ToList().Count == 0)
                {
                    purchases = await billing.GetPurchasesAsync(ItemType.InAppPurchase);
                }

                List<InAppBillingPurchase> purchasesList = purchases.ToList();
                // Reversed so the array lists entries from the end of the store's list first.
                purchasesList.Reverse();

                var finalPurchases = new List<object>();
                foreach (var purchase in purchasesList)
                {
                    if (purchase.State == PurchaseState.Purchased)
                    {
                        finalPurchases.Add(new { id1 = purchase.ProductId, id2 = purchase.PurchaseToken });
                    }
                }
                return JsonConvert.SerializeObject(finalPurchases);

            }
            catch (InAppBillingPurchaseException purchaseEx)
            {
                HandlePurchaseError(purchaseEx);
            }
            catch (System.Exception)
            {
            }
            finally
            {
                await billing.DisconnectAsync();
            }

            return "";
        }

        //Gets receipt in different ways depending on if iOS or Android
        public static async Task<string> GetReceipt()
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                var service = DependencyService.Get<Interfaces.IReceipt>();
                return service.Get();
            }
            else
            {
               // On Android the receipt is the JSON array from GetPurchases, or "" if reading
               // purchases failed.
               return await GetPurchases();
            }
        }
    }
}
