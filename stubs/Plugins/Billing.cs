// Stand-in for the in-app billing of the Android Native plugin (AndroidInAppPurchaseManager) and
// the StoreKit part of iOS Native (PaymentManager), with the Stan's Assets common types they use.
// No store is reached: Android answers at once and never takes money unless a test allows it.
using System;
using System.Collections.Generic;
using UnityEngine;

// Nothing loads the StoreKit store here, so its events are never raised.
#pragma warning disable CS0067, CS0414

namespace SA.Common.Pattern {
    /// <summary>One lazily made instance per type, dropped when the host resets.</summary>
    public abstract class Singleton<T> where T : class, new() {
        static T instance;
        static Singleton() { EngineHost.Resetting += () => instance = null; }
        public static T Instance { get { return instance ?? (instance = new T()); } }
    }
}

namespace SA.Common.Models {
    public class Result {
        public Result(bool isFailed) { IsFailed = isFailed; }
        public bool IsFailed { get; private set; }
    }
}

namespace SA.IOSNative.StoreKit {
    using SA.Common.Models;

    public enum PurchaseState { Purchased, Deferred, Failed, Restored }

    public class PurchaseResult : Result {
        public PurchaseResult(string productIdentifier, PurchaseState state) : base(state == PurchaseState.Failed) {
            ProductIdentifier = productIdentifier;
            State = state;
        }
        public string ProductIdentifier { get; private set; }
        public PurchaseState State { get; private set; }
    }

    /// <summary>A StoreKit product; the game reads nothing from it.</summary>
    public class Product { }

    /// <summary>The store is never loaded here: nothing asks StoreKit to load it.</summary>
    public class PaymentManager : SA.Common.Pattern.Singleton<PaymentManager> {
        public static event Action<Result> OnStoreKitInitComplete;
        public static event Action<PurchaseResult> OnTransactionComplete;
        static PaymentManager() { EngineHost.Resetting += () => { OnStoreKitInitComplete = null; OnTransactionComplete = null; }; }

        public bool IsStoreLoaded { get; private set; }
        public List<Product> Products { get; } = new List<Product>();
    }
}

public class BillingResult {
    public BillingResult(bool isSuccess, string message, GooglePurchaseTemplate purchase = null) {
        IsSuccess = isSuccess; Message = message; Purchase = purchase;
    }
    public bool IsSuccess { get; private set; }
    internal string Message { get; private set; }
    public GooglePurchaseTemplate Purchase { get; private set; }
}

public class GoogleProductTemplate {
    public string SKU;
    public string LocalizedPrice = string.Empty;
}

public class GooglePurchaseTemplate {
    public string SKU;
}

public class AndroidInventory {
    public List<GoogleProductTemplate> Products { get; } = new List<GoogleProductTemplate>();
    public List<GooglePurchaseTemplate> Purchases { get; } = new List<GooglePurchaseTemplate>();
}

public class AndroidInAppPurchaseManager : SA.Common.Pattern.Singleton<AndroidInAppPurchaseManager> {
    public static event Action<BillingResult> ActionBillingSetupFinished, ActionProductPurchased,
        ActionProductConsumed, ActionRetrieveProducsFinished;
    static AndroidInAppPurchaseManager() {
        EngineHost.Resetting += () => {
            ActionBillingSetupFinished = ActionProductPurchased = ActionProductConsumed = ActionRetrieveProducsFinished = null;
        };
    }

    public static AndroidInAppPurchaseManager Client { get { return Instance; } }

    public bool IsConnected { get; private set; }
    public AndroidInventory Inventory { get; } = new AndroidInventory();
    bool payNext;

    public void AddProduct(string SKU) {
        if (!Inventory.Products.Exists(p => p.SKU == SKU)) Inventory.Products.Add(new GoogleProductTemplate { SKU = SKU });
    }

    public void Connect(string base64Key) {
        IsConnected = true;
        ActionBillingSetupFinished?.Invoke(new BillingResult(true, "Billing service connected"));
    }

    /// <summary>Answers the added products; the stand-in store knows no local prices.</summary>
    public void RetrieveProducDetails() {
        ActionRetrieveProducsFinished?.Invoke(IsConnected
            ? new BillingResult(true, "Products retrieved")
            : new BillingResult(false, "Billing service not connected"));
    }

    /// <summary>
    /// Host-facing (tests only): the next Purchase is paid. Without it every purchase fails unpaid.
    /// </summary>
    public void AllowNextPurchase() { payNext = true; }

    public void Purchase(string SKU) {
        var purchase = new GooglePurchaseTemplate { SKU = SKU };
        BillingResult result;
        if (!IsConnected) result = new BillingResult(false, "Billing service not connected", purchase);
        else if (!payNext) result = new BillingResult(false, "Payment not made", purchase);
        else {
            payNext = false;
            Inventory.Purchases.Add(purchase);
            result = new BillingResult(true, "Purchased", purchase);
        }
        Debug.Log("AndroidInAppPurchaseManager: purchase " + SKU + ": " + result.Message);
        ActionProductPurchased?.Invoke(result);
    }

    /// <summary>Succeeds for an owned purchase, which stays in Inventory.Purchases.</summary>
    public void Consume(string SKU) {
        var purchase = Inventory.Purchases.Find(p => p.SKU == SKU);
        ActionProductConsumed?.Invoke(purchase != null
            ? new BillingResult(true, "Consumed", purchase)
            : new BillingResult(false, "Item not owned", new GooglePurchaseTemplate { SKU = SKU }));
    }
}
