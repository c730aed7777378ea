/*
 * Covers what happens when a free-climb run ends: the fall, the YouDied revive page and its
 * countdown, revives paid with coins or an ad, the end screen's best height, coin doubling,
 * screenshot sharing and the free-gear card. The local StartFreeClimb saves a name and a coin
 * balance and restarts scene 1 from that save. Every test falls through LetGo, and pages are
 * looked up under the climbing canvas while buttons are pressed through Commands.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class EndOfRunTests
{
    /// <summary>A free climber (tutorial done) with a name and coins, started afresh.</summary>
    static void StartFreeClimb(string name = "Tester", int coins = 0)
    {
        // The first start loads the save handler; the name and coins are then saved, and the
        // second start makes the new scene load them.
        Play.StartFreeClimb();
        SaveLoadHandler.nameData.username = name;
        SaveLoadHandler.SaveNameData();
        SaveLoadHandler.currencyData.currencyPoint = coins;
        SaveLoadHandler.SaveCurrencyData();
        Play.Start(1);
        // What the climber's first pin does (the climbing job's wiring).
        GameController.instance.FirstInteractionCheck();
    }

    /// <summary>Every held limb is dragged off to where there is no dot and let go (the one pinned last can be grabbed after 0.5 s), and the fall's 0.3 s pass.</summary>
    static void LetGo()
    {
        Engine.Wait(0.5f);
        // ToList takes the pinned limbs before the loop, because each move unpins a limb and would
        // change what the lazy Where yields.
        foreach (BodyReferences.Limb limb in Play.Body.limbs.Where(l => l.followScripts.pin.enabled).ToList())
        {
            Play.Move(limb.followScripts, Play.EmptySpot());
        }
        Engine.Wait(0.1f);
    }

    /// <summary>
    /// Transform.Find also finds inactive children, so hidden pages can be checked with activeSelf.
    /// </summary>
    static GameObject Page(string name) => Scenes.Climbing.canvas.Find(name).gameObject;

    /// <summary>
    /// Returns Commands' reply, such as "no active button DoubleCoins" when the button is hidden.
    /// </summary>
    static string Press(string button) => Commands.Execute("press " + button);

    [Fact]
    public void LettingGoOfEverythingEndsTheRunWithANewBestHeightSavedAndShown()
    {
        StartFreeClimb();
        // The climb itself is the climbing job's; pin-anywhere (Cheats) gets the climber a metre up.
        Cheats.instance.UISetPinAnywhere(true);
        // With pin-anywhere each target point becomes a pin; the last two moves place the left leg
        // at y 1.2 and the left arm at y 5 to lift the body.
        foreach ((string limb, float x, float y) in new[] { ("LegLeft", -0.5f, -0.6f), ("LegRight", 0.5f, -0.6f), ("ArmLeft", -0.5f, 3.2f), ("ArmRight", 0.5f, 3.2f), ("LegLeft", -0.5f, 1.2f), ("ArmLeft", -0.5f, 5f) })
        {
            Play.Move(Play.Limb(limb), new Vector3(x, y));
        }
        // Switched off again so LetGo's empty spots do not hold.
        Cheats.instance.UISetPinAnywhere(false);
        int height = GameController.instance.height.count;
        Assert.True(height >= 1);
        // Read before the fall, so the check after it counts only this run's prompt.
        int rateAsked = PaperPlaneTools.RateBox.Instance.ShowCount;

        LetGo();
        Assert.Equal(GameController.GameState.Dieing, GameController.instance.gameState);
        Assert.True(Page("YouDied").activeSelf);
        // The revive countdown runs out within 5.5 s, turning Dieing into Dead.
        Engine.Wait(5.5f);

        Assert.Equal(GameController.GameState.Dead, GameController.instance.gameState);
        Assert.False(Page("YouDied").activeSelf);
        Assert.True(Page("EndScreen").activeSelf);
        Assert.True(Page("FreeGear").activeSelf);
        Assert.True(Scenes.Climbing.endUI.bestHeight.activeSelf);
        Assert.Equal(height + " m", Page("EndScreen").transform.Find("Height").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.All(Play.Body.limbs, l => Assert.True(l.followScripts.pin.enabled));
        Assert.Contains(Noodle.NoodleAnalytics.Events, e => e.name == "EndGameResults");
        Assert.Contains(UnityEngine.SocialPlatforms.Local.ReportedScores, s => s.value == height);
        Assert.Equal(rateAsked + 1, PaperPlaneTools.RateBox.Instance.ShowCount);
        // Reloading from the save shows the best height and one game played were written, not only
        // held in memory.
        SaveLoadHandler.LoadHighScoreData();
        Assert.Equal(height, SaveLoadHandler.highScoreData.highScoreFreeClimb);
        Assert.Equal(1, SaveLoadHandler.highScoreData.gamesPlayed);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void RevivesWithCoinsThenAnAdThenNoneLeftEndsTheRunAtOnce()
    {
        StartFreeClimb(coins: 500);
        Dot lastDot = Play.Limb("LegRight").pinnedDot;
        LetGo();
        // With 500 coins the revive is paid, allowRevive drops from 2 to 1, and the right leg is
        // put back within 0.3 of the dot it last held.
        Press("ReviveCoins");

        Assert.Equal(GameController.GameState.Playing, GameController.instance.gameState);
        Assert.False(Page("YouDied").activeSelf);
        Assert.Equal(1, GameController.instance.allowRevive);
        Assert.InRange(Vector2.Distance(Play.Limb("LegRight").transform.position, lastDot.transform.position), 0f, 0.3f);
        Assert.True(Play.Limb("LegRight").pin.enabled);
        SaveLoadHandler.LoadCurrencyData();
        // 500 coins less the revive leaves 200, so a coin revive costs 300 here; the coins
        // collected in the run are added to the bank as well.
        Assert.Equal(200 + Scenes.Climbing.collectables.value, SaveLoadHandler.currencyData.currencyPoint);

        int ads = Noodle.NoodleAds.RewardedAdsShown;
        LetGo();
        // The ad revive uses the last revive, leaving 0, and shows one rewarded ad.
        Press("ReviveAd");
        Assert.Equal(GameController.GameState.Playing, GameController.instance.gameState);
        Assert.Equal(0, GameController.instance.allowRevive);
        Assert.Equal(ads + 1, Noodle.NoodleAds.RewardedAdsShown);

        // With no revive left, the fall skips the revive page and goes straight to Dead and the
        // end screen.
        LetGo();
        Assert.Equal(GameController.GameState.Dead, GameController.instance.gameState);
        Assert.False(Page("YouDied").activeSelf);
        Assert.True(Page("EndScreen").activeSelf);
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ARevivePressedAfterTheFallenBodyIsHiddenHoldsTheClimberOnItsDot()
    {
        StartFreeClimb();
        LetGo();
        // No coins were given, so this press opens the shop; after 4.5 s the fallen body is
        // hidden.
        Press("ReviveCoins");
        Engine.Wait(4.5f);
        Assert.False(Play.Body.gameObject.activeSelf);

        Press("CloseShop");
        // The ad revive after the shop brings the body back and holds revivePos.lastLimb within
        // 0.3 of its dot.
        Press("ReviveAd");
        Engine.Wait(3f);

        Assert.Equal(GameController.GameState.Playing, GameController.instance.gameState);
        FollowTarget held = Play.Body.revivePos.lastLimb;
        Assert.NotNull(held.pinnedDot);
        Assert.InRange(Vector2.Distance(held.transform.position, held.pinnedDot.transform.position), 0f, 0.3f);
    }

    [Fact]
    public void TooFewCoinsOpensTheShopAndHoldsTheCountdown()
    {
        StartFreeClimb(coins: 100);
        LetGo();
        // 100 coins are less than the 300 a revive costs, so the shop opens instead.
        Press("ReviveCoins");

        Assert.True(Page("Shop").activeSelf);
        // With the shop open the countdown is held: after 6 s, longer than the 5.5 s it would
        // take, the run is still Dieing and both revives remain.
        Engine.Wait(6f);
        Assert.Equal(GameController.GameState.Dieing, GameController.instance.gameState);
        Assert.True(Page("YouDied").activeSelf);
        Assert.Equal(100 + Scenes.Climbing.collectables.value, Scenes.Climbing.bank.value);
        Assert.Equal(2, GameController.instance.allowRevive);

        // Closing the shop lets the countdown run again, and 5.5 s later the run is Dead.
        Press("CloseShop");
        Engine.Wait(5.5f);
        Assert.Equal(GameController.GameState.Dead, GameController.instance.gameState);
    }

    [Fact]
    public void AGripCaughtInTimeCancelsTheFallAndAnUnnamedClimberOutOfRevivesIsNotLostYet()
    {
        // "Nood Climbr" is the name a player starts with, so this climber counts as unnamed.
        StartFreeClimb(name: "Nood Climbr");
        FollowTarget last = Play.Limb("LegRight");
        foreach (BodyReferences.Limb limb in Play.Body.limbs.Where(l => l.followScripts != last))
        {
            Play.Move(limb.followScripts, Play.EmptySpot());
        }
        // Its dot cools down once left, so the grip is caught where it is, with pin-anywhere.
        Cheats.instance.UISetPinAnywhere(true);
        Vector2 at = Play.Screen(last.transform.position);
        Touches.Down(at);
        Engine.Wait(0.1f);
        Touches.Up(at);
        Cheats.instance.UISetPinAnywhere(false);
        // The caught grip holds the right leg, so a second later the run has not started to end.
        Engine.Wait(1f);
        Assert.NotEqual(GameController.GameState.Dieing, GameController.instance.gameState);
        Assert.True(last.pin.enabled);

        // No revive left, so the fall goes straight on to the end of the run.
        GameController.instance.allowRevive = 0;
        LetGo();
        Assert.Equal(GameController.GameState.Dieing, GameController.instance.gameState);
        // GameDieingNoName: the name page (the account's) comes before the end screen.
        Assert.False(Page("YouDied").activeSelf);
        Assert.False(Page("EndScreen").activeSelf);
    }

    [Fact]
    public void TheEndScreenDoublesTheCoinsCollectedAndSharesAScreenshot()
    {
        StartFreeClimb();
        // A coin picked up on the way.
        Object.FindObjectsOfType<Collectables>().First().Collected();
        // With no revive left, LetGo leads straight to the end screen.
        GameController.instance.allowRevive = 0;
        LetGo();
        int collected = Scenes.Climbing.collectables.value;
        int bank = SaveLoadHandler.currencyData.currencyPoint;
        TMPro.TextMeshProUGUI coins = Page("EndScreen").transform.Find("Coins").GetComponent<TMPro.TextMeshProUGUI>();
        Assert.True(collected >= 1);
        // The end screen shows the coins collected after the coin sprite tag, "<sprite=0> n".
        Assert.Equal("<sprite=0> " + collected, coins.text);

        // Doubling shows 2n but adds only n more to the saved bank, as the first n were already
        // counted; the button then hides, so a second press finds no active button.
        Press("DoubleCoins");
        Assert.Equal("<sprite=0> " + collected * 2, coins.text);
        SaveLoadHandler.LoadCurrencyData();
        Assert.Equal(bank + collected, SaveLoadHandler.currencyData.currencyPoint);
        Assert.Equal("no active button DoubleCoins", Press("DoubleCoins"));

        // Cleared first, so the single shared file must come from this press.
        NativeShare.SharedFiles.Clear();
        Press("Share");
        Engine.Wait(0.1f);
        string file = Assert.Single(NativeShare.SharedFiles);
        Assert.Equal(Path.Combine(Application.temporaryCachePath, "shared img.png"), file);
        // The file's first four bytes must match the expected image header.
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(file).Take(4));
        Assert.NotNull(Scenes.Climbing.endUI.SM.polishedImageHolder.sprite);
        Assert.Contains(Noodle.NoodleAnalytics.Events, e => e.name == "ShareButtonPressed");
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void FreeGearGivesThePresetsFirstThenARandomLockedItemEachSaved()
    {
        StartFreeClimb();
        GameController.instance.allowRevive = 0;
        LetGo();
        // The first free gear comes from the presets: hair item 1, saved as unlocked.
        GotGearUI gear = Page("FreeGear").GetComponent<GotGearUI>();
        Assert.Same(Scenes.Climbing.cosmetics.hairLists.list[1], gear.firstGear.thisItem.item);
        SaveLoadHandler.LoadCosmeticData();
        Assert.True(SaveLoadHandler.cosmeticData.hairUnlocked[1]);

        Engine.Wait(2.5f);
        // After 2.5 s the bonus button gives the next preset, skin item 1, and the seen count
        // reaches 2.
        Press("GetBonusGear");
        Assert.Same(Scenes.Climbing.cosmetics.skinLists.list[1], gear.bonusGear.thisItem.item);
        Assert.Equal(2, SaveLoadHandler.coreData.getGearSeenCount);

        // The locked items are listed before the reroll, because the item it picks is unlocked by
        // it.
        ArrayBase[] locked = gear.itemList.Select(i => i.item).Where(i => i.locked).ToArray();
        Press("Reroll");
        ArrayBase random = gear.firstGear.thisItem.item;
        Assert.Contains(random, locked);
        Assert.False(random.locked);
        Assert.Equal(3, SaveLoadHandler.coreData.getGearSeenCount);
        // Reloading the core data shows the seen count of 3 was saved.
        SaveLoadHandler.LoadCoreData();
        Assert.Equal(3, SaveLoadHandler.coreData.getGearSeenCount);

        // Equipping the rerolled item makes the climber wear it.
        Press("EquipFirstGear");
        Assert.True(random.isWearing());
        Assert.Empty(Engine.Exceptions);
    }
}
