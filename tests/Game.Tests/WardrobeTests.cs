/*
 * Wardrobe tests create a returning player on a fresh save folder. They then reach the wardrobe
 * scene, build index 2, either from the climb by its button or by loading it directly. They press
 * buttons through the command console, or by invoking a slot's Button.onClick and stepping one
 * frame. The asserts cover what the body wears, the slot marks and new-item badges, coins and
 * unlocks both in memory and in the JSON files on disk, and the achievements and analytics events
 * that purchases raise. Save files are parsed straight from disk with JsonUtility, so the checks
 * see what was actually written and not SaveLoadHandler's in-memory copies.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class WardrobeTests
{
    /// <summary>A player who has done the tutorial and holds these coins, on a save folder of the test's own.</summary>
    static string ReturningPlayer(int coins = 0)
    {
        string folder = Play.NewSaveFolder();
        Play.Start(1);
        // The first start writes a new player's saves. The flags are then changed in memory and
        // written back, so the next Play.Start reads a returning player.
        SaveLoadHandler.coreData.doneTutorial = true;
        SaveLoadHandler.SaveCoreData();
        SaveLoadHandler.currencyData.currencyPoint = coins;
        SaveLoadHandler.SaveCurrencyData();
        return folder;
    }

    /// <summary>Starts the climb and goes to the wardrobe by its button.</summary>
    static void OpenWardrobe()
    {
        Play.Start(1);
        Press("Wardrobe");
        // One second of engine time covers the switch from the climb scene to build index 2.
        Engine.Wait(1f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    /// <summary>
    /// Any console reply that does not start with "pressed" fails the test at the press itself, not
    /// at a later assert.
    /// </summary>
    static void Press(string button) => Assert.StartsWith("pressed", Commands.Execute("press " + button));

    /// <summary>
    /// A part's slots are the children of its panel, in hierarchy order, and the part's enum value
    /// picks the panel. When something is left to buy, index 0 is the buy slot, with item id -1.
    /// </summary>
    static AccessorySlotUI[] Slots(CosmeticPart part) =>
        Scenes.Wardrobe.panels[(int)part].transform.Cast<Transform>().Select(t => t.GetComponent<AccessorySlotUI>()).ToArray();

    static void Click(AccessorySlotUI slot)
    {
        slot.GetComponent<Button>().onClick.Invoke();
        // One Engine.Step lets the work done on each frame run before the caller asserts.
        Engine.Step();
    }

    /// <summary>
    /// The file on disk is read here, so a change that was never saved cannot pass the check.
    /// </summary>
    static CosmeticSaveData SavedCosmetics(string folder) => JsonUtility.FromJson<CosmeticSaveData>(File.ReadAllText(Path.Combine(folder, "CosmeticData.json")));

    static int SavedCoins(string folder) => JsonUtility.FromJson<CurrencySaveData>(File.ReadAllText(Path.Combine(folder, "CurrencyData.json"))).currencyPoint;

    /// <summary>An achievement that the game has triggered and recorded as earned.</summary>
    static bool Earned(string id) => PlayerPrefs.GetInt(id) == 1;

    /// <summary>
    /// Returns the index of the one Accessories object under a spawn point, or -1 when there is
    /// none. If two are attached, Single throws and the test fails.
    /// </summary>
    static int Worn(Transform spawnPoint) => spawnPoint.GetComponentsInChildren<Accessories>().Select(a => a.index).DefaultIfEmpty(-1).Single();

    [Fact]
    public void EquippingInTheWardrobeDressesTheBodySavesTheOutfitAndTheClimbWearsItAfterARestart()
    {
        string folder = ReturningPlayer();
        OpenWardrobe();
        RectTransform tabs = Object.FindObjectsOfType<ScrollLockCustom>().First(s => s.name == "Tabs").panel;
        float start = tabs.anchoredPosition.x;
        Press("NextPart");
        Engine.Step();
        // This is the distance the tabs moved in one frame, measured from the starting x.
        float firstFrame = tabs.anchoredPosition.x - start;
        Engine.Wait(1f);
        // The tabs ease over to the next part: one frame goes only a part of the way.
        Assert.InRange(firstFrame / (tabs.anchoredPosition.x - start), 0.01f, 0.5f);
        Press("NextPart");
        Engine.Wait(1f);
        // Two NextPart presses from the first part reach Butt.
        Assert.Equal(CosmeticPart.Butt, Scenes.Wardrobe.controller.selectedBodyPart);

        Press("Slot(Clone) 2");

        // Equipping shows the slot's use mark and puts item 0 on the butt spawn point.
        Assert.True(Slots(CosmeticPart.Butt)[1].useMeUI.activeSelf);
        Assert.Equal(0, Worn(Play.Body.assAccesarySpawnPoint));
        Press("Back");
        Engine.Wait(0.5f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        // Going back to the climb has saved the outfit: the file holds Butt 0.
        Assert.Equal(0, SavedCosmetics(folder).cosmeticSetUp.Butt);

        // A restart on the same folder dresses the climbing body from the saved outfit.
        Play.Start(1);
        Assert.Equal(0, Worn(Play.Body.assAccesarySpawnPoint));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PressingAWornItemAgainTakesItOffButTheDefaultHairStaysOn()
    {
        ReturningPlayer();
        // Hair 1 is unlocked before the wardrobe loads, so its slot can be equipped.
        GeneralGameController.instance.cosDB.hairLists.list[1].Unlock();
        Play.Start(2);
        AccessorySlotUI butt = Slots(CosmeticPart.Butt)[1];
        AccessorySlotUI hair = Slots(CosmeticPart.Hair)[1];

        // The butt item is clicked twice, so it is worn and then taken off; the hair slot is
        // clicked once.
        Click(butt);
        Click(butt);
        Click(hair);

        Assert.False(butt.useMeUI.activeSelf);
        // -1 on both the spawn point and the cosmetic setup means nothing is worn on that part.
        Assert.Equal(-1, Worn(Play.Body.assAccesarySpawnPoint));
        Assert.Equal(-1, GeneralGameController.instance.cosmetics.Butt);
        Assert.True(hair.useMeUI.activeSelf);
        Assert.Equal(0, Worn(Play.Body.hairSpawnPoint));

        // Taking off another hair marks the default hair again, and no other part's first item.
        AccessorySlotUI otherHair = Slots(CosmeticPart.Hair)[2];
        // Two clicks put on and then take off the other hair, which must send the mark back to the
        // default hair slot.
        Click(otherHair);
        Click(otherHair);
        Assert.True(hair.useMeUI.activeSelf);
        Assert.False(otherHair.useMeUI.activeSelf);
        Assert.False(butt.useMeUI.activeSelf);
    }

    [Fact]
    public void EquippingAnotherPartKeepsTheWornItemsMarkAndPressingItStillTakesItOff()
    {
        ReturningPlayer();
        Play.Start(2);
        AccessorySlotUI butt = Slots(CosmeticPart.Butt)[1];

        // Equipping a wrist item must not clear the butt item's mark, and the next click on the
        // butt slot must still count as a second press.
        Click(butt);
        Click(Slots(CosmeticPart.Wrist)[1]);
        Assert.True(butt.useMeUI.activeSelf);

        Click(butt);
        Assert.False(butt.useMeUI.activeSelf);
        Assert.Equal(-1, Worn(Play.Body.assAccesarySpawnPoint));
    }

    [Fact]
    public void TheNewItemBadgeShowsOnTheItemAndItsPartAndClearsWhenTheItemIsClicked()
    {
        ReturningPlayer();
        // The first butt notification flag is saved, so the wardrobe opens with one new item.
        SaveLoadHandler.notificationData.buttNotification[0] = true;
        SaveLoadHandler.SaveNotificationData();
        OpenWardrobe();
        // A tab's badge is a child named New under the tab object, which is found by name.
        GameObject Badge(string tab) => GameObject.Find(tab).transform.Find("New").gameObject;
        AccessorySlotUI butt = Slots(CosmeticPart.Butt)[1];

        Assert.True(butt.notification.CosmeticNotification.activeSelf);
        Assert.True(Badge("Butt").activeSelf);
        Assert.False(Badge("Hair").activeSelf);

        // One click on the item clears the item badge, the tab badge and the saved flag in memory.
        Click(butt);

        Assert.False(butt.notification.CosmeticNotification.activeSelf);
        Assert.False(Badge("Butt").activeSelf);
        Assert.False(SaveLoadHandler.notificationData.buttNotification[0]);
    }

    [Fact]
    public void WithEnoughCoinsTheBuySlotSpendsThePriceUnlocksALockedItemAndSavesBoth()
    {
        string folder = ReturningPlayer(600);
        OpenWardrobe();

        Press("Slot(Clone) 1");
        // The price shown is 500. With 600 coins the purchase goes through: 600 - 500 = 100.
        Assert.Contains("500", Scenes.Wardrobe.confirmPage.GetComponent<ConfirmPurchaseUI>().priceTxt.text);
        Press("Confirm");

        // The remaining 100 must be in the bank and also in the currency file on disk.
        Assert.Equal(100, GeneralGameController.instance.bank.value);
        Assert.Equal(100, SavedCoins(folder));
        bool[] skins = SavedCosmetics(folder).skinsUnlocked;
        // Two skins are now unlocked, and skin 0 is still one of them.
        Assert.Equal(2, skins.Count(s => s));
        Assert.True(skins[0]);
        Assert.True(Scenes.Wardrobe.revealPage.activeSelf);
        // The banner count is unlocked skins over total skins: 2/3.
        Assert.Equal("2/3", GameObject.Find("SkinsBanner").transform.Find("Count").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.Contains(Noodle.NoodleAnalytics.Events, e => e.name == "CosmeticsPurchased" && e.parameters["CosmeticPart"] == "Skin");
        // 1.2 seconds lets the achievements from the purchase get recorded before they are read.
        Engine.Wait(1.2f);
        Assert.True(Earned("Skins_2") && Earned("Coins_100"));
        Assert.True(Object.FindObjectOfType<MiscAchievements>().m_buyADiscountedCosmetic.m_hasBeenTriggered);
        // A slot for the bought skin has been added, so the panel has three slots, and the last
        // slot's id is unlocked on disk.
        Assert.Equal(3, Slots(CosmeticPart.Skin).Length);
        Assert.True(skins[Slots(CosmeticPart.Skin)[2].thisItemLayered.id]);
        Press("Continue");
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void ABoughtItemKeepsItsNewBadgeAfterGoingBackToTheClimbAndARestart()
    {
        ReturningPlayer(600);
        OpenWardrobe();
        // Two NextPart presses reach Butt, whose item is then bought.
        for (int i = 0; i < 2; i++)
        {
            Press("NextPart");
            Engine.Wait(1f);
        }
        Press("Slot(Clone) 1");
        Press("Confirm");
        Engine.Wait(1.2f);
        Press("Continue");
        Press("Back");
        Engine.Wait(0.5f);
        // The game quits after going back to the climb, so the badge can only show again if it was
        // saved.
        Assert.Equal("quit", Commands.Execute("quit"));

        OpenWardrobe();
        Assert.Contains(Slots(CosmeticPart.Butt), s => s.notification.CosmeticNotification.activeSelf);
    }

    [Fact]
    public void WithTooFewCoinsThePanelSaysSoAndNothingIsSpentOrUnlocked()
    {
        // 100 coins are not enough for the 500 price.
        string folder = ReturningPlayer(100);
        OpenWardrobe();

        Press("Slot(Clone) 1");
        Press("Confirm");

        // The not-enough message shows and nothing is revealed. The coins on disk stay at 100, and
        // one skin stays unlocked both in memory and on disk.
        Assert.True(Scenes.Wardrobe.confirmPage.transform.Find("NotEnough").gameObject.activeSelf);
        Assert.False(Scenes.Wardrobe.revealPage.activeSelf);
        Assert.Equal(100, SavedCoins(folder));
        Assert.Equal(1, SaveLoadHandler.cosmeticData.skinsUnlocked.Count(s => s));
        Assert.Equal(1, SavedCosmetics(folder).skinsUnlocked.Count(s => s));
        Press("Cancel");
        Assert.False(Scenes.Wardrobe.confirmPage.activeSelf);
    }

    [Fact]
    public void APartWithNothingLeftToBuyHasNoBuySlot()
    {
        ReturningPlayer();
        SaveLoadHandler.cosmeticData.hairUnlocked = new[] { true, true, true };
        SaveLoadHandler.SaveCosmeticData();
        Play.Start(2);
        Assert.Empty(Engine.Exceptions);

        // With nothing left to buy, the hair panel holds only its three item slots, in id order.
        // The skin panel still starts with the buy slot, id -1.
        Assert.Equal(new[] { 0, 1, 2 }, Slots(CosmeticPart.Hair).Select(s => s.thisItemLayered.id));
        Assert.True(Slots(CosmeticPart.Hair).All(s => !s.lockedUI.activeSelf));
        Assert.Equal(-1, Slots(CosmeticPart.Skin)[0].thisItemLayered.id);
    }

    [Fact]
    public void ShoulderAndThighPurchasesUnlockTheirOwnSideAndShowInTheirOwnPanel()
    {
        string folder = ReturningPlayer(1000);
        OpenWardrobe();
        CustomisationDataBase db = GeneralGameController.instance.cosDB;
        // Each pair holds a panel and the database list that a newly added slot must point into.
        var parts = new[] { (CosmeticPart.LeftShoulder, db.leftShoulderLists), (CosmeticPart.RightShoulder, db.rightShoulderLists), (CosmeticPart.LeftThigh, db.leftThighLists) };

        foreach (var (part, list) in parts)
        {
            // Slot 0 is the buy slot. 1000 coins pay for all three purchases in this test.
            Click(Slots(part)[0]);
            Press("Confirm");
            Engine.Wait(1.2f);
            // The revealed item is added as the last slot. It refers to the same object as the
            // database entry, and that entry is now unlocked.
            AccessorySlotUI added = Slots(part).Last();
            Assert.Equal(3, Slots(part).Length);
            Assert.Same(list.list[added.thisItemLayered.id], added.thisItemLayered);
            Assert.False(added.thisItemLayered.locked);
            Press("Continue");
        }

        CosmeticSaveData saved = SavedCosmetics(folder);
        Assert.Equal(2, saved.leftShoulderAccesariesUnlocked.Count(u => u));
        Assert.Equal(2, saved.rightShoulderAccesariesUnlocked.Count(u => u));
        Assert.Equal(2, saved.leftThighAccesariesUnlocked.Count(u => u));
        // The right thigh was not bought, so it keeps one unlocked entry; this shows that each
        // purchase unlocks only its own side.
        Assert.Equal(1, saved.rightThighAccesariesUnlocked.Count(u => u));
        Assert.True(Earned("Tattoo_3"));
    }

    [Fact]
    public void ANewPlayersFirstAppearancePageDrawsTheAvatarInSkinZero()
    {
        // A brand-new player, with no returning-player setup, opens the appearance page.
        Play.NewSaveFolder();
        Play.Start(1);
        Press("Wardrobe");
        Engine.Wait(1f);
        Press("Appearance");
        Engine.Wait(0.5f);
        Assert.Empty(Engine.Exceptions);
        // The avatar's face is tinted with the base colour of skin 0's first layer.
        Assert.Equal(GeneralGameController.instance.cosDB.skinLists.list[0].layers[0].baseColor, GameObject.Find("Face").GetComponent<Image>().color);
    }
}
