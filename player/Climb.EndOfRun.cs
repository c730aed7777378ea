/*
 * Builds scene 1's end-of-run pages and switches them with GameController events. Dying shows the
 * revive page, and dying with no name, reviving or losing hides it again. Losing also shows the
 * end screen and the free-gear page and sends the height check. The end screen is Climbing.endUI
 * as EndPage built it, and its height label is looked up by name. The share manager must already
 * exist from the pose page setup. GearSlot turns a card into a free-gear slot with a New mark and
 * an equip toggle that follows the card's wearing events.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Scene 1's end of a run: the revive page, the end screen (built by EndPage) with its height,
    /// double coins and share, the free gear, the height analytics and the buttons that start again.
    /// </summary>
    static partial void ClimbEndOfRun()
    {
        GameController game = Climbing.game;
        Transform canvas = Climbing.canvas;

        // The revive page starts hidden and is shown by the OnGameDieing listener further down.
        GameObject died = Build.UI("YouDied", canvas, false);
        Build.Label("Title", died.transform, "Revive?");
        YouDiedPage revive = Build.Add<YouDiedPage>(died, y =>
        {
            y.priceTag = Build.Label("Price", died.transform);
            y.timerBar = Build.Image("Countdown", died.transform);
            y.bank = Climbing.bank;
        });
        Build.Button("ReviveCoins", died.transform, revive.CoinsReviveRequset);
        Build.Button("ReviveAd", died.transform, revive.AdReviveRequest);

        EndUI end = Climbing.endUI;
        Transform endPage = end.transform;
        // This is the label EndPage made with Tally("Height", …), whose return value was discarded
        // there, so this lookup by name is the only link to it.
        TextMeshProUGUI endHeight = endPage.Find("Height").GetComponent<TextMeshProUGUI>();
        // Append with ToArray builds a new array, so the text blocks already on game.height remain
        // and the end label is added last.
        game.height.text = game.height.text.Append(new DynamicVariableInt.TextBlock { textMeshProGui = endHeight, backSymbols = " m" }).ToArray();
        // The one share manager, with the pose page's cameras (ClimbCombosAndPoses).
        end.SM = Object.FindObjectOfType<ShareManagerScript>();
        end.SM.polishedImageHolder = Build.Image("ShareImage", endPage);
        // The button is hidden once the reward ad completes, so it cannot be used again while the
        // page stays up.
        GameObject doubleCoins = Build.Button("DoubleCoins", endPage, end.AdCurrencyRequest).gameObject;
        end.onRewardAdCompleted.AddListener(() => doubleCoins.SetActive(false));
        Build.Button("Share", endPage, end.Share);
        Build.Button("PlayAgain", endPage, game.ReloadScene);
        Build.Button("Home", endPage, game.ResetGame);

        GameObject gear = Build.UI("FreeGear", canvas, false);
        Build.Label("Title", gear.transform, "Free gear!");
        GameObject itemPrefab = ItemUI();
        // The out parameter returns the Count label, so one call fills both a banner field and its
        // count field.
        GameObject Banner(string name, string title, out TextMeshProUGUI count)
        {
            TextMeshProUGUI banner = Build.Label(name, gear.transform, title);
            count = Build.Label("Count", banner.transform);
            return banner.gameObject;
        }
        GotGearUI got = Build.Add<GotGearUI>(gear, g =>
        {
            g.DB = Climbing.cosmetics;
            // The preset unlocks are Hair id 1 and Skin id 1.
            g.presetUnlockItems = new[] { new IDWithPart { part = CosmeticPart.Hair, id = 1 }, new IDWithPart { part = CosmeticPart.Skin, id = 1 } };
            // The first gear card starts visible, and the bonus card starts hidden.
            g.firstGear = GearSlot("FirstGear", gear.transform, true);
            g.bonusGear = GearSlot("BonusGear", gear.transform, false);
            g.skinBannerSet = Banner("SkinBanner", "Skins", out g.skinBannerCount);
            g.headBannerSet = Banner("HeadBanner", "Hair", out g.headBannerCount);
            g.bodyBannerSet = Banner("BodyBanner", "Butts", out g.bodyBannerCount);
            g.wristBannerSet = Banner("WristBanner", "Wrists", out g.wristBannerCount);
            g.ankleBannerSet = Banner("AnkleBanner", "Ankles", out g.ankleBannerCount);
            g.shoulderTattooBannerSet = Banner("ShoulderBanner", "Shoulder tattoos", out g.shoulderBannerCount);
            g.thighTattooBannerSet = Banner("ThighBanner", "Thigh tattoos", out g.thighBannerCount);
            g.wardrobeCompletionText = Build.Label("WardrobeCompletion", gear.transform);
            // One item card prefab serves every cosmetic part.
            g.skinPrefabUI = g.hairStylePrefabUI = g.headPrefabUI = g.buttPrefabUI = g.wraistsPrefabUI = g.anklePrefabUI = itemPrefab;
            g.leftShoulderPrefabUI = g.rightShoulderPrefabUI = g.leftThighPrefabUI = g.rightThighPrefabUI = itemPrefab;
        });
        // The bonus button is made after the component exists because its click calls
        // got.RewardAdRequest. It starts hidden, and completing the reward ad hides it again.
        got.getBonusGear = Build.Button("GetBonusGear", gear.transform, got.RewardAdRequest).gameObject;
        got.getBonusGear.SetActive(false);
        got.onRewardAdCompleted.AddListener(() => got.getBonusGear.SetActive(false));
        Build.Button("Reroll", gear.transform, got.Reroll);
        Build.Button("Wardrobe", gear.transform, () => Object.FindObjectOfType<SceneLoader>().LoadCosmeticScene());

        // The tracker's units-until-next-analytic-send value is set to 15.
        HeightTracker tracker = Build.Add<HeightTracker>(Build.Obj("HeightTracker"), h => h.unitsUntilNextAnalyticSend = 15f);

        game.OnGameDieing.AddListener(() => died.SetActive(true));
        // Dying with no name hides the revive page, leaving the name page to handle the run.
        game.OnGameDieingNoName.AddListener(() => died.SetActive(false));
        game.OnGameRevive.AddListener(() => died.SetActive(false));
        // On a loss, the revive page is closed before the end screen and free gear open.
        game.OnGameLost.AddListener(() => died.SetActive(false));
        game.OnGameLost.AddListener(tracker.EndGameHeightCheck);
        game.OnGameLost.AddListener(() => end.gameObject.SetActive(true));
        game.OnGameLost.AddListener(() => gear.SetActive(true));
    }

    /// <summary>The end screen: the run's height, tallies and coins, each with its new-best badge.</summary>
    static EndUI EndPage(Transform canvas)
    {
        Transform page = Build.UI("EndScreen", canvas, false).transform;
        TextMeshProUGUI Tally(string name, string caption)
        {
            Build.Label(name + "Caption", page, caption);
            return Build.Label(name, page);
        }
        GameObject Badge(string name) => Build.Label(name, page, "New best!").gameObject;
        return Build.Add<EndUI>(page.gameObject, e =>
        {
            // The height label is not stored here. ClimbEndOfRun finds it by the name "Height".
            Tally("Height", "Height");
            e.bestHeight = Badge("BestHeight");
            e.longestChain = Tally("LongestChain", "Longest chain");
            e.bestChain = Badge("BestChain");
            e.poseReachedText = Tally("Poses", "Poses");
            e.bestPose = Badge("BestPose");
            e.starCollectedText = Tally("Stars", "Stars");
            e.bestCollected = Badge("BestCollected");
            e.moneyCollectedTxt = Tally("Coins", "Coins");
            e.climbCountText = Tally("ClimbCount", "Climb");
            e.collectedCoins = Climbing.collectables;
            // The doubled-reward panel starts hidden.
            GameObject reward = Build.UI("DoubleReward", page, false);
            Build.Label("Caption", reward.transform, "Doubled, added");
            e.doubleReward = Build.Add<CoinReward>(reward, c => c.amountTxt = Build.Label("Amount", reward.transform));
        });
    }

    /// <summary>A free-gear card (the wardrobe's item card, starting blank), its new mark and its equip toggle.</summary>
    static EndUIAccesory GearSlot(string name, Transform parent, bool active)
    {
        EndUIAccesory card = Headers(parent, name);
        card.newIcon = Build.Label("New", card.transform, "New!").gameObject;
        // Skip(1) keeps the card's first child visible and hides the rest, including the New mark
        // added just above. The equip toggle is added after this loop, so it stays active.
        foreach (Transform child in card.transform.Cast<Transform>().Skip(1))
        {
            child.gameObject.SetActive(false);
        }
        Toggle equip = Build.Add<Toggle>(Build.UI("Equip" + name, card.transform));
        // Changing the toggle calls card.Equip, and the card's wearing events set the toggle to
        // match its state.
        equip.onValueChanged.AddListener(card.Equip);
        card.isWearingEvent.AddListener(() => equip.isOn = true);
        card.notWearingEvent.AddListener(() => equip.isOn = false);
        // The card is activated or hidden only after all its children are built.
        card.gameObject.SetActive(active);
        return card;
    }
}
