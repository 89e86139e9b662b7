/*
 * Drives Google Play billing through static methods and events, using AdvancedBilling as the
 * catalogue and UIMenuManager to apply results. InitBillling registers SKUs and connects; the
 * setup callback then requests product details, and that callback fills LocalisedPriceList and
 * refreshes the shown prices. A purchase goes to the store, OnProductPurchased consumes it, and
 * only OnProductConsumed credits the item. The setup and product-detail handlers remove themselves
 * after firing, while the purchase and consume handlers stay subscribed until
 * UnSubscribeBillingEvents.
 */
using System.Collections.Generic;
using UnityEngine;
using SA.IOSNative.StoreKit;
using UnityEngine.SceneManagement;

using SA.Common.Pattern;
using SA.Common.Models;
using PygmyMonkey.AdvancedBuilder;

public class BillingSystem
{
    #region Important Functions
    public static void InitBillling()
    {
        // Runs only when the Android client is not connected and the iOS store is not loaded; both
        // product lists are cleared first so a repeated setup does not keep old SKUs.
        if (!AndroidInAppPurchaseManager.Client.IsConnected && !Singleton<PaymentManager>.Instance.IsStoreLoaded)
        {
            AndroidInAppPurchaseManager.Client.Inventory.Products.Clear();
            Singleton<PaymentManager>.Instance.Products.Clear();
            if (AdvancedBilling.instance.GetProductsAllList().Count > 0)
            {
                foreach (AdvancedBilling.PurchaseProduct var in AdvancedBilling.instance.GetProductsAllList())
                {
                    // Every consumable and non-consumable of the running build is registered, so
                    // prices can be fetched for both kinds.
                    AndroidInAppPurchaseManager.Client.AddProduct(var.SKU);
                }
            }

            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
            AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
            AndroidInAppPurchaseManager.ActionProductConsumed += OnProductConsumed;

            // The handlers are attached before Connect, so they are in place when the setup result
            // arrives.
            AndroidInAppPurchaseManager.Client.Connect(AdvancedBilling.instance.Base64Key);
        }
    }

    public static void PurchaseProduct(string SKU)
    {
        AndroidInAppPurchaseManager.Client.Purchase(SKU);
    }

    public static void RestoreProduct()
    {
        // Credits each owned purchase whose SKU appears in ProductList, once per matching entry;
        // the completion message is shown afterwards even when nothing matched.
        foreach (GooglePurchaseTemplate var in AndroidInAppPurchaseManager.Client.Inventory.Purchases)
        {
            foreach (AdvancedBilling.PurchaseProduct params1 in AdvancedBilling.instance.ProductList)
            {
                if (var.SKU == params1.SKU)
                {
                    RestoreItem(var.SKU);
                }
            }
        }
        OnRestoredMessage();
    }

    private static void PurchaseItem(string SKU)
    {
        UIMenuManager.instance.PurchaseItem(SKU);
    }

    private static void RestoreItem(string SKU)
    {
        UIMenuManager.instance.RestoreItem(SKU);
    }

    private static void UpdatePrices()
    {
        if (UIMenuManager.instance)
        {
            UIMenuManager.instance.LocalizePrices();
        }
    }

    public static string GetLocalizedPrice(string SKU)
    {
        string price = string.Empty;
        if (LocalisedPriceList.Count > 0)
        {
            foreach (AdvancedBilling.PurchaseProduct var in LocalisedPriceList)
            {
                if (var.SKU == SKU)
                {
                    price = var.PRICE_LOCALIZED;
                }
            }
        }
        // The last matching localized price wins; without one, the configured price gets a dollar
        // sign, so PRICE 0.99 gives "0.99$" and an unknown SKU gives "0$".
        return price != string.Empty ? price : AdvancedBilling.instance.GetProduct(SKU).PRICE + "$";
    }

    private static void OnRestoredMessage()
    {
        VersionController.Message("Completed successful", "All available in-app purchases have been already restored!", AndroidDialogTheme.Holo);
    }
    #endregion

    #region Unsubscribes
    public static void UnSubscribeBillingEvents()
    {
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
        AndroidInAppPurchaseManager.ActionProductPurchased -= OnProductPurchased;
        AndroidInAppPurchaseManager.ActionProductConsumed -= OnProductConsumed;
    }
    #endregion

    #region Events
    private static void OnStoreKitInitComplete(Result result)
    {
        PaymentManager.OnStoreKitInitComplete -= OnStoreKitInitComplete;

        // A failed StoreKit init falls back to InitBillling, after this handler has already
        // unsubscribed.
        if (result.IsFailed)
        {
            InitBillling();
        }
    }

    private static void OnTransactionComplete(PurchaseResult result)
    {
        PaymentManager.OnTransactionComplete -= OnTransactionComplete;

        // Only Purchased and Restored change anything: Purchased credits the item, and Restored
        // credits it and shows the restore message; deferred and failed states are ignored.
        switch (result.State)
        {
            case PurchaseState.Purchased:
                PurchaseItem(result.ProductIdentifier);
                break;

            case PurchaseState.Deferred:
                break;

            case PurchaseState.Failed:
                break;

            case PurchaseState.Restored:
                RestoreItem(result.ProductIdentifier);
                OnRestoredMessage();
                break;

            default:
                break;
        }
    }

    private static void OnBillingConnected(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;

        if (result.IsSuccess)
        {
            // Product details are requested only after a successful connection, because localized
            // prices come from that query.
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
            AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
        }
    }

    private static void OnRetrieveProductsFinised(BillingResult result)
    {
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;

        if (result.IsSuccess)
        {
            // Rebuilt from scratch on each successful retrieval, holding only the SKU and
            // localized price of each product.
            LocalisedPriceList.Clear();
            foreach (GoogleProductTemplate tpl in AndroidInAppPurchaseManager.Client.Inventory.Products)
            {
                AdvancedBilling.PurchaseProduct item = new AdvancedBilling.PurchaseProduct();
                item.SKU = tpl.SKU;
                item.PRICE_LOCALIZED = tpl.LocalizedPrice;
                LocalisedPriceList.Add(item);
            }
            UpdatePrices();
        }
    }

    private static void OnRetrieveMesage(BillingResult result)
    {
    }

    private static void OnProductPurchased(BillingResult result)
    {
        if (result.IsSuccess)
        {
            // Every successful purchase is consumed before it is credited, so the item can be
            // bought again; crediting waits for the consume result.
            AndroidInAppPurchaseManager.Client.Consume(result.Purchase.SKU);
        }
    }

    private static void OnProductConsumed(BillingResult result)
    {
        if (result.IsSuccess)
        {
            PurchaseItem(result.Purchase.SKU);
        }
    }
    #endregion

    #region Variables
    private static List<AdvancedBilling.PurchaseProduct> LocalisedPriceList = new List<AdvancedBilling.PurchaseProduct>();
    #endregion
}
