/*
 * Wires scene 1's achievements to game events. It takes the AchievementManager already in the
 * scene, fills it with one script per category through AchievementScripts, then routes bank
 * changes, height, poses, the first loss and the opening of the pose dex and wardrobe into the
 * matching checks. The start page's PoseDex button and FreeGear/Wardrobe must already exist,
 * because they are found by path. AchievementScripts records every achievement id it creates, and
 * those ids together with the leaderboard ids fill the social identifiers asset handed to
 * NoodleSocial. The start page also gains leaderboard, achievements, more-games and rate-box
 * buttons.
 */
using System.Collections.Generic;
using System.Linq;
using Noodle;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Scene 1's achievements, leaderboard, cross-promotion and the start page's buttons for them.</summary>
    static partial void ClimbAchievements()
    {
        // The hub must already be in the scene. If it is missing, this returns null and the next
        // lines throw a NullReferenceException.
        AchievementManager hub = Object.FindObjectOfType<AchievementManager>();
        AchievementScripts(hub, Climbing.cosmetics, "Freeclimb_Height_Leaderboard");
        ReadFromScriptable bankLabel = Build.Add<ReadFromScriptable>(Build.Label("Bank", Climbing.hud).gameObject, r => r.value = Climbing.bank);
        // These casts succeed because AchievementScripts has just assigned a CurrencyAchievements,
        // HeightAchievements, PoseAchivements and MiscAchievements to these fields.
        CurrencyAchievements currency = (CurrencyAchievements)hub.m_currencyAchievements;
        // The currency script is given the label that shows the bank.
        currency.rfs = bankLabel;
        bankLabel.onValueChanged.AddListener(currency.CheckCurrencyAchievements);
        Climbing.game.HeightChangedEvent.AddListener(((HeightAchievements)hub.m_heightAchievements).CheckHeightAchievements);
        Climbing.game.OnPlayerInPose.AddListener(((PoseAchivements)hub.m_poseAchievements).CheckPoseAchievements);
        MiscAchievements misc = (MiscAchievements)hub.m_miscAchievements;
        Climbing.game.OnGameLost.AddListener(misc.DiedForTheFirstTime);
        // The pose dex's and the free-gear card's wardrobe buttons, built before this part, earn theirs.
        Climbing.startPage.Find("PoseDex").GetComponent<Button>().onClick.AddListener(misc.OpenedPoseScreen);
        Climbing.canvas.Find("FreeGear/Wardrobe").GetComponent<Button>().onClick.AddListener(misc.OpenedCosmeticsScreen);
        NewsManager();
        GameCentre gameCentre = Build.Add<GameCentre>(Build.Obj("GameCentre"));

        AnalyticsTrigger analytics = Object.FindObjectOfType<AnalyticsTrigger>();
        // The lambda is needed to pass the fixed "FirstPin" argument.
        Climbing.game.FirstInteractionCompleteEvent.AddListener(() => analytics.FirstInteraction("FirstPin"));
        Build.Button("Leaderboard", Climbing.startPage, gameCentre.ShowLeaderboard, analytics.LeaderBoardsButtonTapped);
        Build.Button("Achievements", Climbing.startPage, gameCentre.ShowAchievements);
        Build.Button("MoreGames", Climbing.startPage, Climbing.game.ShowMoreGames, analytics.MoreGamesButtonTapped);
        // RateBoxTest goes on the start page object itself, and the two rate buttons call into it.
        RateBoxTest rate = Build.Add<RateBoxTest>(Climbing.startPage.gameObject);
        Build.Button("RateShow", Climbing.startPage, rate.OnButtonShow);
        Build.Button("RateForceShow", Climbing.startPage, rate.OnButtonForceShow);
    }

    /// <summary>The scene's achievement scripts, handed to the hub, and the social ids they and the leaderboard report under.</summary>
    static void AchievementScripts(AchievementManager hub, CustomisationDataBase cosmetics, params string[] leaderboards)
    {
        List<string> ids = new List<string>();
        // Infos also appends each id to ids, so every achievement created through it ends up in
        // the social identifiers. Reusing an id would list it twice.
        AchievementInfo[] Infos(params (string id, int amount)[] list)
        {
            ids.AddRange(list.Select(a => a.id));
            return list.Select(a => new AchievementInfo { m_achievementID = a.id, m_amountNeededToTriggerAchievement = a.amount }).ToArray();
        }
        Transform scripts = Build.Obj("Achievements").transform;
        // Each script gets its own child object under "Achievements", named after its type.
        T Script<T>(System.Action<T> set) where T : AchievementScript => Build.Add(Build.Obj(typeof(T).Name, scripts), set);
        // A misc achievement triggers at an amount of 1.
        AchievementInfo Misc(string id) => Infos((id, 1))[0];

        hub.m_heightAchievements = Script<HeightAchievements>(h => h.m_heightAchievements = Infos(("Height_2m", 2), ("Height_25m", 25)));
        hub.m_poseAchievements = Script<PoseAchivements>(p => p.m_poseAchievements = Infos(("Poses_1", 1)));
        hub.m_comboAchievements = Script<ComboAchievements>(c => c.m_comboAchievements = Infos(("Chain_3", 3)));
        hub.m_cosmeticAchievements = Script<CosmeticAchievements>(c =>
        {
            c.achievementDB = cosmetics;
            c.m_skinCosmeticAchievements = Infos(("Skins_2", 2));
            c.m_headCosmeticsAchievements = Infos(("Hair_2", 2));
            c.m_bodyCosmeticsAchievements = Infos(("Butt_2", 2));
            c.m_wristCosmeticsAchievements = Infos(("Wrist_2", 2));
            c.m_ankleCosmeticsAchievements = Infos(("Ankle_2", 2));
            c.m_tattooCosmeticsAchievements = Infos(("Tattoo_3", 3));
        });
        hub.m_currencyAchievements = Script<CurrencyAchievements>(c => c.m_currencyAchievements = Infos(("Coins_100", 100)));
        hub.m_miscAchievements = Script<MiscAchievements>(m =>
        {
            m.m_completedTheTutorial = Misc("Tutorial");
            m.m_diedForTheFirstTime = Misc("FirstFall");
            m.m_openedCosmeticsScreen = Misc("Wardrobe");
            m.m_openedPoseScreen = Misc("PoseDex");
            m.m_haveACosmeticEquippedOnAllBodyParts = Misc("FullOutfit");
            m.m_buyADiscountedCosmetic = Misc("Bargain");
        });

        NoodleSocialIdentifiers identifiers = Build.Asset<NoodleSocialIdentifiers>("NoodleSocialIdentifiers", s =>
        {
            // The Google id is "CgkI_" followed by the lower-cased local id. For example,
            // "Freeclimb_Height_Leaderboard" becomes "CgkI_freeclimb_height_leaderboard".
            s.leaderboards = leaderboards.Select(id => new NoodleSocial.NoodleLeaderboard { localIdentifier = id, googleIdentifier = "CgkI_" + id.ToLowerInvariant() }).ToArray();
            // The ids list holds the 17 ids in the order Infos was called: 2 height, 1 pose, 1
            // combo, 6 cosmetic, 1 currency and 6 misc.
            s.achievements = ids.Select(id => new NoodleSocial.NoodleAchievement { localIdentifier = id, googleIdentifier = "CgkI_" + id.ToLowerInvariant() }).ToArray();
        });
        Build.Add<NoodleSocial>(Build.Obj("NoodleSocial"), s => s.socialIdentifiers = identifiers);
    }

    /// <summary>The cross-promotion manager: it counts launches and shows a creative from the second.</summary>
    static void NewsManager()
    {
        // Creatives are turned on with a minimum launch count of 1.
        Build.Add<NoodleNewsManager>(Build.Obj("NoodleNewsManager"), n => { n.m_ShowCreatives = true; n.m_MinLaunches = 1; });
    }
}
