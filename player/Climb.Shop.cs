/*
 * Builds the shop page and its backing data. One products asset feeds both the store's product
 * list and one purchase offer per product. A free-coin offer pays out through SHOP when a reward
 * ad completes. The page is hooked into the death page and the start page, so those must exist
 * first; the page starts hidden, and only button listeners show or hide it.
 */
using System.Linq;
using Noodle;
using TMPro;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The start page (menu before the first move), which the achievements' buttons join.</summary>

    /// <summary>Scene 1's shop: the free-coin offer on its timed event, the store's products, the start page's shop button.</summary>
    static partial void ClimbShop()
    {
        // One timed event, titled FreeCoin, with minutes set to 1.
        Build.Add<TimedEventsManager>(Build.Obj("TimedEventsManager"), t => t.timedEvents.allEvents.Add(new TimedEvent { eventTitle = "FreeCoin", minutes = 1 }));
        NoodleProductsData productsData = Build.Asset<NoodleProductsData>("NoodleProductsData", d => d.products = new[]
        {
            new NoodleProduct { localIdentifier = "NoAds", googleIdentifer = "noads", productType = NoodleProduct.ProductType.Nonconsumable },
            new NoodleProduct { localIdentifier = "1500_Coins", googleIdentifer = "coins_1500", productQuantity = 1500 },
            new NoodleProduct { localIdentifier = "9000_Coins", googleIdentifer = "coins_9000", productQuantity = 9000 },
            new NoodleProduct { localIdentifier = "19000_Coins", googleIdentifer = "coins_19000", productQuantity = 19000 },
        });
        // Prices pair with products by index, so NoAds gets $2.99 and 1500_Coins gets $0.99. With
        // fewer prices than products, prices[i] throws IndexOutOfRangeException.
        string[] prices = { "$2.99", "$0.99", "$4.99", "$9.99" };
        Build.Add<NoodleStore>(Build.Obj("NoodleStore"), s => s.products = productsData.products
            .Select((p, i) => new NoodleStore.Product { productId = p.localIdentifier, price = prices[i], quantity = p.productQuantity }).ToList());
        // Expects the AdManager that ClimbCore adds; it is dereferenced for the AdsTestSuite
        // button.
        AdManager ads = Object.FindObjectOfType<AdManager>();

        GameObject page = Build.UI("Shop", Climbing.canvas, false);
        // A revive with too few coins opens the shop.
        Climbing.canvas.Find("YouDied").GetComponent<YouDiedPage>().shop = page;
        TextMeshProUGUI coins = Build.Label("Coins", page.transform);
        Build.Add<ReadFromScriptable>(coins.gameObject, r => r.value = Climbing.bank);
        GameObject freeCoin = Build.UI("FreeCoinOffer", page.transform);
        Build.Label("Offer", freeCoin.transform, "Free 100 coins");
        RewardAdAnalytic adAnalytic = Build.Add<RewardAdAnalytic>(freeCoin, r => { r.AdType = RewardAdType.FreeCoins; r.triggerType = RewardAdAnalytic.AnalyticType.AcceptAd; });
        // Stays null unless a product's local id is NoAds, and SHOP then gets null for
        // noAdsOption.
        GameObject noAds = null;
        foreach (NoodleProduct product in productsData.products)
        {
            GameObject offer = Build.UI(product.localIdentifier + "Offer", page.transform);
            if (product.localIdentifier == "NoAds")
            {
                noAds = offer;
            }
            PurchaseIAPController iap = Build.Add<PurchaseIAPController>(offer, c =>
            {
                c.m_ProductID = product.localIdentifier;
                c.m_PriceText = Build.OldLabel("Price", offer.transform);
                // NoAds sets no quantity, so it keeps 0 and gets no Quantity label; each coin pack
                // gets one.
                c.m_QuantityText = product.productQuantity > 0 ? Build.OldLabel("Quantity", offer.transform) : null;
            });
            IAPAnalytic iapAnalytic = Build.Add<IAPAnalytic>(offer, a => a.IAPname = product.localIdentifier);
            // The offer's button is handed both PurchaseProduct and the analytic's StartIAP.
            Build.Button(product.localIdentifier, offer.transform, iap.PurchaseProduct, iapAnalytic.StartIAP);
        }
        SHOP shop = Build.Add<SHOP>(page, s =>
        {
            s.moneyTxt = coins;
            s.bank = Climbing.bank;
            s.noAdsOption = noAds;
            s.freeCoinOption = freeCoin;
        });
        // A completed reward ad adds 100 coins, the amount the offer label promises.
        shop.onRewardAdCompleted.AddListener(() => shop.GiveMoney(100));
        Build.Button("FreeCoins", freeCoin.transform, shop.AdCurrencyRequest, adAnalytic.TriggerAnalytic);
        Build.Button("AdsTestSuite", page.transform, ads.HiddenTestSuitePressed);
        Build.Button("CloseShop", page.transform, () => page.SetActive(false));

        Build.Button("OpenShop", Climbing.startPage, () => page.SetActive(true));
        // Needs the StartingUIPage that Climb adds to the start page before any part runs.
        Climbing.startPage.GetComponent<StartingUIPage>().shopAlert = Build.Label("ShopAlert", Climbing.startPage, "free coins!").gameObject;
    }
}
