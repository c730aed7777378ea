/*
 * Opens the shop on a fresh save and checks coins, ads, purchases and timed offers through button
 * presses, the bank value and the JSON files in the persistent data path. Store purchases are made
 * to succeed with NoodleStore.SucceedNextPurchase; presses made without it are expected to grant
 * nothing. Saved reads a save file as plain text for substring checks.
 */
using System.IO;
using System.Linq;
using Noodle;
using UnityEngine;
using Xunit;

public class ShopTests
{
    static void OpenShop()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        Assert.Equal("pressed OpenShop", Commands.Execute("press OpenShop"));
    }

    static bool Active(string name) => GameObject.Find(name) != null;

    static string Saved(string file) => File.ReadAllText(Path.Combine(Application.persistentDataPath, file));

    [Fact]
    public void FreeCoinsForAnAdAreSavedAndTheOfferWaitsUntilItsEventComesRound()
    {
        // Cleared so the achievement check sees only this test's coins.
        GooglePlayGames.PlayGamesPlatform.AchievementSteps.Clear();
        OpenShop();
        int adsShown = NoodleAds.RewardedAdsShown;
        Assert.True(Active("ShopAlert"));

        // A reward ad shown for an end screen object must add no coins to the bank.
        AdManager.instance.ShowRewardAd(new GameObject("EndScreen"));
        Assert.Equal(0, Scenes.Climbing.bank.value);

        // The ad count rises by 2, once for the ad above and once for this press. FreeCoins grants
        // 100, writes it to CurrencyData.json, logs AcceptRewardAd and hides both the offer and
        // the alert.
        Commands.Execute("press FreeCoins");
        Assert.Equal(adsShown + 2, NoodleAds.RewardedAdsShown);
        Assert.Equal(100, Scenes.Climbing.bank.value);
        Assert.Contains("\"currencyPoint\": 100", Saved("CurrencyData.json"));
        Assert.Contains(NoodleAnalytics.Events, e => e.name == "AcceptRewardAd" && e.parameters["RewardType"] == "FreeCoins");
        Assert.False(Active("FreeCoinOffer"));
        Assert.False(Active("ShopAlert"));
        Engine.Wait(0.1f);
        Assert.Equal(100, GooglePlayGames.PlayGamesPlatform.AchievementSteps["CgkI_coins_100"]);

        // After quitting and restarting, the offer stays hidden and the 100 coins come back from
        // the save.
        Application.Quit();
        Play.Start(1);
        Commands.Execute("press OpenShop");
        Assert.False(Active("FreeCoinOffer"));
        Assert.Equal(100, Scenes.Climbing.bank.value);

        // The event's minute has gone by.
        TimedEventsManager.instance.timedEvents.allEvents[0].eventStartUnix -= 61;
        // With the first event's start moved 61 seconds earlier, the offer and the alert reappear
        // within 2.5 s.
        Engine.Wait(2.5f);
        Assert.True(Active("FreeCoinOffer"));
        Assert.True(Active("ShopAlert"));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ADueEventThatDoesNotRepeatCompletesOnce()
    {
        Play.NewSaveFolder();
        Play.Start(1);
        // A non-repeating event starting at Unix time 0 is already due; over 4.5 s
        // OnTimedEventComplete fires for it exactly once.
        TimedEvent once = new TimedEvent { eventTitle = "Once", repeating = false, eventStartUnix = 0 };
        TimedEventsManager.instance.timedEvents.allEvents.Add(once);
        int raised = 0;
        TimedEventsManager.WithTimedEvent count = t => raised += t == once ? 1 : 0;
        TimedEventsManager.OnTimedEventComplete += count;
        Engine.Wait(4.5f);
        TimedEventsManager.OnTimedEventComplete -= count;

        Assert.Equal(1, raised);
    }

    [Fact]
    public void PacksPaidThroughTheStoreGrantTheirCoinsAndNoAdsGivesFreeCoinsWithoutAnAd()
    {
        OpenShop();

        // The 1500 pack adds 1500 and saves it, and NoAds sets and saves its flag and hides its
        // offer.
        NoodleStore.SucceedNextPurchase();
        Commands.Execute("press 1500_Coins");
        Assert.Equal(1500, Scenes.Climbing.bank.value);
        Assert.Contains("\"currencyPoint\": 1500", Saved("CurrencyData.json"));

        NoodleStore.SucceedNextPurchase();
        Commands.Execute("press NoAds");
        Assert.True(SaveLoadHandler.coreData.noAds);
        Assert.Contains("\"noAds\": true", Saved("CoreData.json"));
        Assert.False(Active("NoAdsOffer"));

        int adsShown = NoodleAds.RewardedAdsShown;
        // FreeCoins then adds 100 (1500 + 100 = 1600) without showing an ad.
        Commands.Execute("press FreeCoins");
        Assert.Equal(1600, Scenes.Climbing.bank.value);
        Assert.Equal(adsShown, NoodleAds.RewardedAdsShown);
    }

    [Fact]
    public void AnUnpaidPurchaseGrantsNothing()
    {
        OpenShop();
        Assert.Contains("$0.99 1500 <1500_Coins>", Commands.Execute("look"));

        // Unpaid presses add no coins and do not set noAds, and the offer stays shown, but each
        // press logs one StartIAP, four in all.
        foreach (string product in new[] { "NoAds", "1500_Coins", "9000_Coins", "19000_Coins" })
        {
            Commands.Execute("press " + product);
        }

        Assert.Equal(0, Scenes.Climbing.bank.value);
        Assert.False(SaveLoadHandler.coreData.noAds);
        Assert.True(Active("NoAdsOffer"));
        Assert.Equal(4, NoodleAnalytics.Events.Count(e => e.name == "StartIAP"));
    }

    [Fact]
    public void AReloadedClimbKeepsTheCoinsAndTheLockedItems()
    {
        OpenShop();
        Commands.Execute("press FreeCoins");
        // Coins from FreeCoins survive reloading scene 1, and the second hair item stays locked.
        Commands.Execute("load 1");
        Assert.Equal(100, Scenes.Climbing.bank.value);
        Assert.True(Scenes.Climbing.cosmetics.hairLists.list[1].locked);
    }
}
