/*
 * Handles in-app purchases through GoogleIAB. The constructor starts billing with the key from
 * GameData and then waits for a supported or not-supported event. When billing is supported, it
 * queries the inventory for "desordenados.noads" and, if that product is already owned, marks ads
 * as purchased and removes the banner. InitPurchase subscribes to the purchase events. The no-ads
 * product is kept, while any other product is consumed and then credited as soft or hard cash from
 * CashArticles. Each billing, purchase and consume handler unsubscribes its pair of events before
 * acting, and the stored callback gets the final true or false.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BillingPlugin {
    private GameCenter g = GameCenter.i;
    private Action<bool> _callback;
    /// <summary>
    /// Starts true, so InitPurchase goes ahead before any support event arrives; only the
    /// not-supported event sets it to false.
    /// </summary>
    private bool _isSupported = true;

    /// <summary>
    /// Reads the key through GameCenter.i.GameData, so GameCenter.i and its GameData must exist
    /// before this constructor runs, as the field g does.
    /// </summary>
    public BillingPlugin() {
        //BIlling Init
        GoogleIAB.init(GameCenter.i.GameData.GetBillingKey);
        GoogleIABManager.billingSupportedEvent += BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += BillingNotSupportedEvent;
    }

    /// <summary>
    /// Removes both support listeners so neither runs again and turns billing off; from then on
    /// InitPurchase answers false at once without calling the store.
    /// </summary>
    void BillingNotSupportedEvent(string obj) {
        GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;
        _isSupported = false;
    }

    /// <summary>
    /// Only a supported result leads to the inventory query, whose results come back through the
    /// two handlers subscribed here.
    /// </summary>
    void BillingSupportedEvent() {
        GoogleIABManager.billingSupportedEvent -= BillingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= BillingNotSupportedEvent;

        GoogleIABManager.queryInventorySucceededEvent += HandlequeryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += HandlequeryInventoryFailedEvent;
        GoogleIAB.queryInventory(new string[]{"desordenados.noads"});
    }

    void HandlequeryInventoryFailedEvent(string obj) {
    }

    /// <summary>
    /// Restores the no-ads state from purchases already owned and ignores other owned products;
    /// unlike PurchaseSucces, it does not call SaveUserInfo.
    /// </summary>
    void HandlequeryInventorySucceededEvent(List<GooglePurchase> gPurchases, List<GoogleSkuInfo> gSkus) {
        foreach (GooglePurchase gPurchase in gPurchases) {
            if (gPurchase.productId == "desordenados.noads") {
                g.GAnalyticsPlugin.LogEvent("User has bought NoAds before");
                g.UserInfo.SetAdsPurchase(true);
                g.MonetizationManager.DestroyBanner();
            }
        }
    }

    /// <summary>
    /// Stores the callback so that whichever purchase or consume handler ends the flow can report
    /// through it.
    /// </summary>
    public void InitPurchase(string productId, Action<bool> callback) {
        if (!_isSupported) {
            callback(false);
            return;
        }
        _callback = callback;
        g.GAnalyticsPlugin.LogEvent("Initiating Purchase of : [" + productId + "]");
        GoogleIABManager.purchaseFailedEvent += PurchaseFailed;
        GoogleIABManager.purchaseSucceededEvent += PurchaseSucces;
        GoogleIAB.purchaseProduct(productId);
    }

    void PurchaseFailed(string error) {
        g.GAnalyticsPlugin.LogEvent("PurchaseError: [" + error + "]");
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSucces;
        if (_callback != null) {
            _callback(false);
        }
    }

    /// <summary>
    /// The no-ads product is kept as an owned purchase and finishes with true straight away; any
    /// other product is consumed first, so its callback waits for ConsumeSuccess or ConsumeFailed.
    /// </summary>
    void PurchaseSucces(GooglePurchase gPurchase) {
        g.GAnalyticsPlugin.LogEvent("PurchaseSuccess: [" + gPurchase.productId + "]");
        GoogleIABManager.purchaseFailedEvent -= PurchaseFailed;
        GoogleIABManager.purchaseSucceededEvent -= PurchaseSucces;
        if (gPurchase.productId == "desordenados.noads") {
            g.GAnalyticsPlugin.LogEvent("Taking out Ads");
            g.UserInfo.SetAdsPurchase(true);
            g.MonetizationManager.DestroyBanner();
            g.PersistData.SaveUserInfo();
            if (_callback != null) {
                _callback(true);
            }
        } else {
            // Subscribes before consumeProduct so the consume result event has a listener when it
            // fires.
            GoogleIABManager.consumePurchaseFailedEvent += ConsumeFailed;
            GoogleIABManager.consumePurchaseSucceededEvent += ConsumeSuccess;
            GoogleIAB.consumeProduct(gPurchase.productId);
            g.GAnalyticsPlugin.LogEvent("Consuming Product: [" + gPurchase.productId + "]");
        }
    }

    void ConsumeFailed(string error) {
        g.GAnalyticsPlugin.LogEvent("ConsumeFailed: [" + error + "]");
        GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailed;
        GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeSuccess;
        if (_callback != null) {
            _callback(false);
        }
    }

    /// <summary>
    /// Credits the Quantity of the matching CashArticles entry: ice ids go to SetSoftCash and gold
    /// ids to SetHardCash. An id that is not listed is only logged, yet the callback still gets
    /// true. The callback runs before SaveUserInfo.
    /// </summary>
    void ConsumeSuccess(GooglePurchase gPurchase) {
        g.GAnalyticsPlugin.LogEvent("Consume Success: [" + gPurchase.productId + "]");
        GoogleIABManager.consumePurchaseFailedEvent -= ConsumeFailed;
        GoogleIABManager.consumePurchaseSucceededEvent -= ConsumeSuccess;
        switch(gPurchase.productId) {
            case "desordenados.small.ice":
                g.GAnalyticsPlugin.LogEvent("Setting SoftCash", "desordenados.small.ice");
                g.UserInfo.SetSoftCash(GameCenter.i.CashArticles.Get(gPurchase.productId).Quantity);
            break;
            case "desordenados.medium.ice":
                g.GAnalyticsPlugin.LogEvent("Setting SoftCash", "desordenados.medium.ice");
                g.UserInfo.SetSoftCash(GameCenter.i.CashArticles.Get(gPurchase.productId).Quantity);
            break;
            case "desordenados.large.ice":
                g.GAnalyticsPlugin.LogEvent("Setting SoftCash", "desordenados.large.ice");
                g.UserInfo.SetSoftCash(GameCenter.i.CashArticles.Get(gPurchase.productId).Quantity);
            break;
            case "desordenados.small.gold":
                g.GAnalyticsPlugin.LogEvent("Setting HardCash", "desordenados.small.gold");
                g.UserInfo.SetHardCash(GameCenter.i.CashArticles.Get(gPurchase.productId).Quantity);
            break;
            case "desordenados.medium.gold":
                g.GAnalyticsPlugin.LogEvent("Setting HardCash", "desordenados.medium.gold");
                g.UserInfo.SetHardCash(GameCenter.i.CashArticles.Get(gPurchase.productId).Quantity);
            break;
            default:
                g.GAnalyticsPlugin.LogEvent("SOMETHING WENT WRONG, THE PURCHASE SUCCED BUT THE ID IS WRONG", gPurchase.productId);
            break;
        }
        if (_callback != null) {
            _callback(true);
        }
        g.PersistData.SaveUserInfo();
    }
}
