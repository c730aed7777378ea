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
        Engine.Wait(1f);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
    }

    static void Press(string button) => Assert.StartsWith("pressed", Commands.Execute("press " + button));

    static AccessorySlotUI[] Slots(CosmeticPart part) =>
        Scenes.Wardrobe.panels[(int)part].transform.Cast<Transform>().Select(t => t.GetComponent<AccessorySlotUI>()).ToArray();

    static void Click(AccessorySlotUI slot)
    {
        slot.GetComponent<Button>().onClick.Invoke();
        Engine.Step();
    }

    static CosmeticSaveData SavedCosmetics(string folder) => JsonUtility.FromJson<CosmeticSaveData>(File.ReadAllText(Path.Combine(folder, "CosmeticData.json")));

    static int Worn(Transform spawnPoint) => spawnPoint.GetComponentsInChildren<Accessories>().Select(a => a.index).DefaultIfEmpty(-1).Single();

    [Fact]
    public void EquippingInTheWardrobeDressesTheBodySavesTheOutfitAndTheClimbWearsItAfterARestart()
    {
        string folder = ReturningPlayer();
        OpenWardrobe();
        for (int i = 0; i < 2; i++)
        {
            Press("NextPart");
            Engine.Wait(1f);
        }
        Assert.Equal(CosmeticPart.Butt, Scenes.Wardrobe.controller.selectedBodyPart);

        Press("Slot(Clone) 2");

        Assert.True(Slots(CosmeticPart.Butt)[1].useMeUI.activeSelf);
        Assert.Equal(0, Worn(Play.Body.assAccesarySpawnPoint));
        Press("Back");
        Engine.Wait(0.5f);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, SavedCosmetics(folder).cosmeticSetUp.Butt);

        Play.Start(1);
        Assert.Equal(0, Worn(Play.Body.assAccesarySpawnPoint));
        Assert.Empty(Engine.Exceptions);
    }

    [Fact]
    public void PressingAWornItemAgainTakesItOffButTheDefaultHairStaysOn()
    {
        ReturningPlayer();
        Play.Start(2);
        AccessorySlotUI butt = Slots(CosmeticPart.Butt)[1];
        AccessorySlotUI hair = Slots(CosmeticPart.Hair)[1];

        Click(butt);
        Click(butt);
        Click(hair);

        Assert.False(butt.useMeUI.activeSelf);
        Assert.Equal(-1, Worn(Play.Body.assAccesarySpawnPoint));
        Assert.Equal(-1, GeneralGameController.instance.cosmetics.Butt);
        Assert.True(hair.useMeUI.activeSelf);
        Assert.Equal(0, Worn(Play.Body.hairSpawnPoint));
    }

    [Fact]
    public void TheNewItemBadgeShowsOnTheItemAndItsPartAndClearsWhenTheItemIsClicked()
    {
        ReturningPlayer();
        SaveLoadHandler.notificationData.buttNotification[0] = true;
        SaveLoadHandler.SaveNotificationData();
        OpenWardrobe();
        GameObject Badge(string tab) => GameObject.Find(tab).transform.Find("New").gameObject;
        AccessorySlotUI butt = Slots(CosmeticPart.Butt)[1];

        Assert.True(butt.notification.CosmeticNotification.activeSelf);
        Assert.True(Badge("Butt").activeSelf);
        Assert.False(Badge("Hair").activeSelf);

        Click(butt);

        Assert.False(butt.notification.CosmeticNotification.activeSelf);
        Assert.False(Badge("Butt").activeSelf);
        Assert.False(SaveLoadHandler.notificationData.buttNotification[0]);
    }
}
