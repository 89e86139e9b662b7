/*
 * Keeps the store catalogue for each platform and build version in a scene-wide singleton and
 * answers lookups for the running build from VersionController. GetProductsList picks the matching
 * version entry, and GetProductsAllList, GetProduct and ProductList build on it, while Base64Key
 * selects a key by version alone. BillingSystem reads these to register SKUs, restore purchases
 * and fall back to configured prices.
 */
using System.Collections.Generic;
using UnityEngine;
using PygmyMonkey.AdvancedBuilder;

public class AdvancedBilling : MonoBehaviour
{
    #region Static
    public bool canEditSKU;
    public static AdvancedBilling instance;

    private void Awake()
    {
        if (!instance)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A duplicate destroys only this component, leaving the first instance as the shared
            // one.
            Destroy(this);
        }
    }

    [ContextMenu("RUN")]
    public void RUN()
    {
        // Prints the bundle identifier with each space replaced by the given character reference;
        // it can be run from the Inspector context menu.
        print(AppParameters.Get.bundleIdentifier.Replace(" ", "&#x2007;"));
    }
    #endregion

    #region Define Class
    [System.Serializable]
    public class PurchaseProduct
    {
        [HideInInspector]
        public string name;
        public string SKU;
        public float PRICE;
        public string PRICE_LOCALIZED;
        public int MONEY;
        public bool DISABLE_ADS;
    }

    [System.Serializable]
    public class PurchaseVersions
    {
        [HideInInspector]
        public string name;
        public VersionController.Platforms PLATFORM;
        public VersionController.Versions VERSION;
        public List<PurchaseProduct> Consumable;
        public List<PurchaseProduct> NonConsumable;
    }

    [System.Serializable]
    public class Base64KeysInfo
    {
        [HideInInspector]
        public string name;
        public VersionController.Versions VERSION;
        public string Base64Key;
    }
    #endregion

    #region Edit list
    public List<PurchaseVersions> purchaseVersions;
    public List<Base64KeysInfo> keys; 
    #endregion

    #region Important Functions
    /// <summary>
    /// Returns the list stored on the first entry that matches the current platform and version, so
    /// callers get that stored list itself; with no match, it returns a new empty list.
    /// </summary>
    public List<PurchaseProduct> GetProductsList(SKUType type)
    {
        List<PurchaseProduct> reward = new List<PurchaseProduct>();

        foreach (PurchaseVersions var in purchaseVersions)
        {
            if (var.PLATFORM == VersionController.Platform && var.VERSION == VersionController.Version)
            {
                return type == SKUType.CONSUMABLE ? (var.Consumable ) : (var.NonConsumable);
            }
        }

        return reward;
    }

    public List<PurchaseProduct> GetProductsAllList()
    {
        List<PurchaseProduct> reward = new List<PurchaseProduct>();
        // Consumables come first, then non-consumables, added to a new list so the stored lists
        // are left unchanged.
        reward.AddRange(GetProductsList(SKUType.CONSUMABLE));
        reward.AddRange(GetProductsList(SKUType.NON_CONSUMABLE));
        return reward;
    }

    /// <summary>
    /// Consumables and then non-consumables of each matching entry are checked, so the last hit
    /// wins and a non-consumable beats a consumable with the same SKU; an unknown SKU yields a
    /// blank product with a null SKU and PRICE 0.
    /// </summary>
    public PurchaseProduct GetProduct(string SKU)
    {
        PurchaseProduct purchase = new PurchaseProduct();

        foreach (PurchaseVersions var in purchaseVersions)
        {
            if (var.PLATFORM == VersionController.Platform && var.VERSION == VersionController.Version)
            {
                foreach (PurchaseProduct varVProduct in var.Consumable)
                {
                    if (varVProduct.SKU == SKU)
                    {
                        purchase = varVProduct;
                    }
                }
                foreach (PurchaseProduct varNVProduct in var.NonConsumable)
                {
                    if (varNVProduct.SKU == SKU)
                    {
                        purchase = varNVProduct;
                    }
                }
            }
        }

        return purchase;
    }
    #endregion

    #region Class getter
    public string Base64Key
    {
        get
        {
            string key = string.Empty;
            // Matches on version only, across all platforms; the last matching key wins, and with
            // no match the result is an empty string.
            foreach (Base64KeysInfo var in keys)
            {
                if (var.VERSION == VersionController.Version)
                {
                    key = var.Base64Key;
                }
            }
            return key;
        }
    }

    /// <summary>
    /// Store-facing list for the running build: Android free, Android paid and iOS paid list all
    /// consumables, and any other platform and version pair gives an empty list.
    /// </summary>
    public List<PurchaseProduct> ProductList
    {
        get
        {
            List<AdvancedBilling.PurchaseProduct> products = new List<AdvancedBilling.PurchaseProduct>();

            VersionController.Versions ver = VersionController.Version;
            VersionController.Platforms plat = VersionController.Platform;

            if (plat == VersionController.Platforms.ANDROID && ver == VersionController.Versions.FREE)
            {
                products.AddRange(GetProductsList(SKUType.CONSUMABLE));
            }
            else if (plat == VersionController.Platforms.ANDROID && ver == VersionController.Versions.PAID)
            {
                products.AddRange(GetProductsList(SKUType.CONSUMABLE));
            }
            else if (plat == VersionController.Platforms.IOS && ver == VersionController.Versions.FREE)
            {
                // With ads on, iOS free shows the first two consumables plus every non-consumable,
                // so at least two consumables must be configured; for example, four consumables
                // and one non-consumable give three products.
                if (VersionController.IsAdsEnabled)
                {
                    products.Add(GetProductsList(SKUType.CONSUMABLE)[0]);
                    products.Add(GetProductsList(SKUType.CONSUMABLE)[1]);
                    products.AddRange(GetProductsList(SKUType.NON_CONSUMABLE));
                }
                else
                {
                    products.AddRange(GetProductsList(SKUType.CONSUMABLE));
                }
            }
            else if (plat == VersionController.Platforms.IOS && ver == VersionController.Versions.PAID)
            {
                products.AddRange(GetProductsList(SKUType.CONSUMABLE));
            }

            return products;
        }
    }
    #endregion
}
