/*
 * Builds the wardrobe scene in code. It sets up the controllers, a camera that zooms between two
 * framings, and the climber in its cosmetic pose. It adds a snapping row of item slots for each
 * body part, a row of part tabs, and the menu, purchase, reveal and appearance pages. Helpers
 * build the item picture and slot templates that the panels and pages receive, plus the carousel,
 * item card and banner pieces that are used more than once. The pages are linked by events wired
 * here: a confirm request opens the confirm page, a finished purchase swaps it for the reveal, and
 * Continue closes the reveal. The last step stores the controller, panels and those two pages in
 * Wardrobe for the tests.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>What scene 2 holds, for the tests.</summary>
    public static class Wardrobe
    {
        /// <summary>
        /// Assigned at the end of Cosmetic(), once the whole scene has been built.
        /// </summary>
        public static CosmeticController controller;
        public static UI_CosmeticPanel[] panels;
        public static GameObject confirmPage;
        public static GameObject revealPage;
    }

    /// <summary>
    /// 2: the wardrobe. A panel of owned items per part (with the buy slot while the part has locked
    /// items), the part tabs, the dressed climber in its cosmetic pose, the confirm panel, the reveal
    /// and the appearance page. GeneralGameController, SaveLoadHandler, AchievementManager and
    /// NoodleSocial are kept from scene 1 when it came first; their copies here then destroy
    /// themselves, and the scene uses the kept controller's assets, as Unity shares one asset.
    /// </summary>
    static void Cosmetic()
    {
        // db and bank are handed to every component below that needs them, so all of them share
        // one database and one coin count.
        SharedAssets(out CustomisationDataBase db, out Currency bank);

        Build.Add<SaveLoadHandler>(Build.Obj("SaveLoadHandler"));
        Build.Add<GeneralGameController>(Build.Obj("GeneralGameController"), g =>
        {
            g.cosDB = db;
            g.bank = bank;
            g.poses = new PoseDetection[0];
            g.currentScene = GeneralGameController.Scene.cosmetic;
        });
        Build.Add<AnalyticsTrigger>(Build.Obj("AnalyticsTrigger"));
        AchievementManager achievements = Build.Add<AchievementManager>(Build.Obj("AchievementManager"));
        AchievementScripts(achievements, db);
        // The cast expects AchievementScripts to have put a CurrencyAchievements in
        // m_currencyAchievements; the coin label is wired to it further down.
        CurrencyAchievements currencyAchievements = (CurrencyAchievements)achievements.m_currencyAchievements;

        GameObject mainCamera = Build.Obj("Main Camera");
        // The MainCamera tag is what Camera.main finds, which Look uses to turn world points into
        // pixels.
        mainCamera.tag = "MainCamera";
        mainCamera.transform.position = new Vector3(0, 0, -10);
        // Size 3 at (0, 0, -10) is the same as the zoomed-out framing set next, so the scene opens
        // zoomed out. ZoomIn then targets (0, 0.4) at size 1.5.
        Build.Add<Camera>(mainCamera, c => c.orthographicSize = 3f);
        CosmeticSceneCamera zoom = Build.Add<CosmeticSceneCamera>(mainCamera, z =>
        {
            z.posZoomedIn = Build.Obj("ZoomedIn").transform;
            z.posZoomedIn.position = new Vector3(0, 0.4f, -10);
            z.sizeZoomedIn = 1.5f;
            z.posZoomedOut = Build.Obj("ZoomedOut").transform;
            z.posZoomedOut.position = new Vector3(0, 0, -10);
            z.sizeZoomedOut = 3f;
        });
        Transform fingerTarget = Build.Obj("FingerTarget").transform;
        // The same finger target is given to the body prefab here and to GameController as
        // followTarget.
        GameObject body = Prefabs.Body(db, fingerTarget);
        Build.Add<GameController>(Build.Obj("GameController"), g =>
        {
            g.mainCamera = mainCamera;
            g.bodyPrefab = body;
            g.startPosCosmetic = Prefabs.Pose("StartPoseCosmetic", body, Vector3.zero, true);
            g.currencyCollectables = Build.Asset<ScriptableInt>("CollectablesCount");
            g.followTarget = fingerTarget;
            g.tutorialObjects = new GameObject[0];
            g.normalModeObjects = new GameObject[0];
            g.hoverColorTarget = new GameObject[0];
        });
        SceneLoader loader = Build.Add<SceneLoader>(Build.Obj("SceneLoader"), l =>
        {
            // Scene numbers as the load command uses them: the main menu is 1 and this wardrobe is
            // 2.
            l.MainScene = 1;
            l.CosmeticSceneID = 2;
        });

        Transform canvas = Build.Canvas();
        TextMeshProUGUI coins = Build.Label("Coins", canvas);
        ReadFromScriptable shown = Build.Add<ReadFromScriptable>(coins.gameObject, r => r.value = bank);
        currencyAchievements.rfs = shown;
        // Whenever the label's value changes, the currency achievements are checked.
        shown.onValueChanged.AddListener(currencyAchievements.CheckCurrencyAchievements);

        GameObject itemUI = ItemUI();
        GameObject slot = SlotPrefab(itemUI);
        // parts and lists are paired by index. lists must therefore follow the enum's order, and
        // the enum must have exactly as many values as lists has entries (nine); panels and sets
        // inherit the same order.
        CosmeticPart[] parts = (CosmeticPart[])System.Enum.GetValues(typeof(CosmeticPart));
        DB_Objects[] lists = { db.skinLists, db.hairLists, db.buttLists, db.wraistLists, db.ankleLists, db.leftShoulderLists, db.rightShoulderLists, db.leftThighLists, db.rightThighLists };

        Transform partsPage = Build.UI("Parts", canvas).transform;
        ScrollLockCustom tabs = Carousel<ScrollLockCustom>("Tabs", partsPage);
        Transform slotsPage = Build.UI("Slots", canvas).transform;
        UI_CosmeticPanel[] panels = new UI_CosmeticPanel[parts.Length];
        BodyPartSelectionCosmetic.ScrollSets[] sets = new BodyPartSelectionCosmetic.ScrollSets[parts.Length];
        for (int i = 0; i < parts.Length; i++)
        {
            DB_Objects list = lists[i];
            TextMeshProUGUI tab = Build.Label(parts[i].ToString(), tabs.transform, parts[i].ToString());
            tab.rectTransform.sizeDelta = new Vector2(200, 100);
            GameObject badge = Build.Label("New", tab.transform, "New").gameObject;
            // The tab's New badge is tied to the part's whole list, while each slot's badge in
            // SlotPrefab has type item.
            Build.Add<CheckCosmeticNotification>(tab.gameObject, n => { n.CosmeticNotification = badge; n.db_object = list; n.type = CheckCosmeticNotification.Type.part; });

            GameObject title = Build.Label(parts[i] + "Title", slotsPage, parts[i].ToString()).gameObject;
            GameObject scroll = Build.UI(parts[i] + "Slots", slotsPage);
            // Every part gets its own mask, row and slot area named after it, for example
            // SkinSlots holding SkinPanel. All parts' PreviousSlot and NextSlot buttons share
            // those names, so press needs N to pick one.
            UI_CosmeticPanel panel = panels[i] = Carousel<UI_CosmeticPanel>(parts[i] + "Panel", scroll.transform);
            panel.slotPrefab = slot;
            panel.itemPrefab = itemUI;
            Build.Button("PreviousSlot", scroll.transform, panel.PreviousButton);
            Build.Button("NextSlot", scroll.transform, panel.NextButton);
            // Ties the part to its title label and slot area for the selection script.
            sets[i] = new BodyPartSelectionCosmetic.ScrollSets { text = title, scroll = scroll, part = parts[i] };
        }

        CosmeticController controller = Build.Add<CosmeticController>(Build.Obj("CosmeticController"), c =>
        {
            c.database = db;
            // The panel indices follow lists, so index 3, the wrist list, goes to armPanel.
            c.skinPanel = panels[0];
            c.hairPanel = panels[1];
            c.assPanel = panels[2];
            c.armPanel = panels[3];
            c.anklePanel = panels[4];
            c.ShoulderLPanel = panels[5];
            c.ShoulderRPanel = panels[6];
            c.ThighLPanel = panels[7];
            c.ThighRPanel = panels[8];
            c.buttChance = 50;
            c.wristChance = 50;
            c.ankleChance = 50;
            c.shoulderChance = 50;
            c.thighChance = 50;
        });
        BodyPartSelectionCosmetic selection = Build.Add<BodyPartSelectionCosmetic>(partsPage.gameObject, s => { s.controller = controller; s.scrollSets = sets; });
        // Moving the tab row's focus calls SelectPart, and the PreviousPart and NextPart buttons
        // move that focus.
        tabs.OnFocusChanged.AddListener(selection.SelectPart);
        Build.Button("PreviousPart", partsPage, tabs.PreviousButton);
        Build.Button("NextPart", partsPage, tabs.NextButton);

        GameObject appearance = AppearancePage(canvas, db);
        Transform menu = Build.UI("Menu", canvas).transform;
        // Back is given two actions: the cloud save first, then the main-menu load.
        Build.Button("Back", menu, controller.SaveOutFitToCloud, loader.LoadMainMenu);
        Build.Button("Random", menu, controller.RandomOutFit);
        Build.Button("NoOutfit", menu, controller.NoOutFit);
        Build.Button("ZoomIn", menu, zoom.ZoomIn);
        Build.Button("ZoomOut", menu, zoom.ZoomOut);
        Build.Button("Appearance", menu, () => appearance.SetActive(true));

        GameObject confirmPage = Build.UI("ConfirmPurchase", canvas, false);
        GameObject revealPage = Build.UI("Reveal", canvas, false);
        // The warning starts hidden. It is shown when a purchase is refused for lack of coins and
        // hidden again each time a confirmation opens.
        GameObject notEnough = Build.Label("NotEnough", confirmPage.transform, "Not enough coins").gameObject;
        notEnough.SetActive(false);
        ConfirmPurchaseUI confirm = Build.Add<ConfirmPurchaseUI>(confirmPage, p =>
        {
            p.DB = db;
            p.accesorySlot = Headers(confirmPage.transform, "Item");
            p.priceTxt = Build.Label("Price", confirmPage.transform);
            // One item picture serves as the template for every kind of part, here and on the
            // reveal.
            p.skinPrefabUI = p.hairStylePrefabUI = p.headPrefabUI = p.buttPrefabUI = p.wraistsPrefabUI = p.anklePrefabUI = itemUI;
            p.leftShoulderPrefabUI = p.rightShoulderPrefabUI = p.leftThighPrefabUI = p.rightThighPrefabUI = itemUI;
            p.NotEnoughCoins.AddListener(() => notEnough.SetActive(true));
            // A finished purchase closes the confirm page and opens the reveal; a cancel only
            // closes the confirm page.
            p.FinishPurchaseEvent.AddListener(() => confirmPage.SetActive(false));
            p.FinishPurchaseEvent.AddListener(() => revealPage.SetActive(true));
            p.CancelPurchaseEvent.AddListener(() => confirmPage.SetActive(false));
        });
        Build.Button("Confirm", confirmPage.transform, confirm.PurchaseThis);
        Build.Button("Cancel", confirmPage.transform, confirm.CancelPurchase);
        // The not-enough warning is cleared before the confirm page appears.
        controller.onConfirmPuchaseEvent.AddListener(() => notEnough.SetActive(false));
        controller.onConfirmPuchaseEvent.AddListener(() => confirmPage.SetActive(true));

        GotGearCosmetic reveal = RevealPage(revealPage.transform, db, confirm, itemUI);
        Build.Button("UnlockOneMore", revealPage.transform, reveal.UnlockOneMore);
        // Continue hides the reveal and then moves the wardrobe to the item just unlocked.
        Build.Button("Continue", revealPage.transform, () => revealPage.SetActive(false), controller.JumpToTargetUnlocked);
        // The reveal page is also hidden when the reveal raises onEnoughCoins.
        reveal.onEnoughCoins.AddListener(() => revealPage.SetActive(false));

        Wardrobe.controller = controller;
        Wardrobe.panels = panels;
        Wardrobe.confirmPage = confirmPage;
        Wardrobe.revealPage = revealPage;
    }

    /// <summary>A snapping row (ScrollLockCustom) under a mask, with its centre mark; the row lays out its children.</summary>
    static T Carousel<T>(string name, Transform parent) where T : ScrollLockCustom
    {
        RectTransform mask = (RectTransform)Build.UI(name + "Mask", parent).transform;
        // The mask spans the full 1080-pixel screen width and is 240 high; the row inside it is
        // 200 high.
        mask.sizeDelta = new Vector2(1080, 240);
        RectTransform center = (RectTransform)Build.UI("Center", mask).transform;
        GameObject row = Build.UI(name, mask);
        RectTransform rect = (RectTransform)row.transform;
        // A width of 0 is only a start: the ContentSizeFitter widens the row to its children's
        // preferred size as the layout group places them side by side.
        rect.sizeDelta = new Vector2(0, 200);
        Build.Add<HorizontalLayoutGroup>(row);
        Build.Add<ContentSizeFitter>(row, f => f.horizontalFit = ContentSizeFitter.FitMode.PreferredSize);
        // The ScrollRect sits on the row and scrolls that same rect as its content.
        Build.Add<ScrollRect>(row, s => s.content = rect);
        return Build.Add<T>(row, s =>
        {
            s.panel = rect;
            s.center = center;
            s.mask = mask;
            // These values are the same for the tab row and every slot panel.
            s.scaleBig = 1f;
            s.scaleSmall = 0.8f;
            s.focusRange = 0.005f;
        });
    }

    /// <summary>An item's picture: one layer of base and pattern images (AccessoryUI).</summary>
    static GameObject ItemUI()
    {
        // Built inside the Engine.Assets() scope, which is disposed when the method returns, and
        // with no parent, as SlotPrefab is. The result is handed to panels and pages as their item
        // template.
        using var assets = Engine.Assets();
        GameObject item = Build.UI("ItemUI", null);
        GameObject layer = Build.UI("Layer", item.transform);
        Build.Add<AccessoryUI>(layer, a =>
        {
            a.baseImage = Build.Image("Base", layer.transform);
            a.maskImage = Build.Image("Pattern", layer.transform);
        });
        return item;
    }

    /// <summary>A wardrobe slot: its button, the item picture, the in-use, owned and locked marks, the id, the price and the new-item badge.</summary>
    static GameObject SlotPrefab(GameObject itemUI)
    {
        using var assets = Engine.Assets();
        GameObject slot = Build.UI("Slot", null);
        ((RectTransform)slot.transform).sizeDelta = new Vector2(200, 200);
        Transform spawn = Build.UI("Item", slot.transform).transform;
        GameObject locked = Build.UI("Locked", slot.transform);
        AccessorySlotUI ui = Build.Add<AccessorySlotUI>(slot, s =>
        {
            s.itemSpawnPoint = spawn;
            // The In use label sits under the spawn point beside the item picture.
            s.useMeUI = Build.Label("InUse", spawn, "In use").gameObject;
            s.purchasedUI = Build.UI("Owned", slot.transform);
            s.lockedUI = locked;
            // Price is a child of Locked, so hiding the locked mark also hides the price.
            s.priceTxt = Build.Label("Price", locked.transform);
            s.idText = Build.Label("Id", slot.transform);
            GameObject badge = Build.Label("New", slot.transform, "New").gameObject;
            s.notification = Build.Add<CheckCosmeticNotification>(slot, n => { n.CosmeticNotification = badge; n.type = CheckCosmeticNotification.Type.item; });
        });
        // The Button is added once AccessorySlotUI exists, so its click can call ui.OnClick.
        Build.Add<Button>(slot).onClick.AddListener(ui.OnClick);
        return slot;
    }

    /// <summary>The item card (EndUIAccesory): its spawn point and a header per kind of part.</summary>
    static EndUIAccesory Headers(Transform parent, string name)
    {
        // Called twice with the name Item, for the confirm page and for the reveal, which gives
        // two separate cards.
        GameObject card = Build.UI(name, parent);
        // Each header is a label named after its kind, so Skin gives SkinHeader, all under the
        // card.
        GameObject Header(string text) => Build.Label(text + "Header", card.transform, text).gameObject;
        return Build.Add<EndUIAccesory>(card, e =>
        {
            e.accesarySpawnPoint = Build.UI("Spawn", card.transform).transform;
            e.SkinHeader = Header("Skin");
            e.HeadHeader = Header("Head");
            e.BodyHeader = Header("Body");
            e.WristHeader = Header("Wrist");
            e.AnkleHeader = Header("Ankle");
            e.TattooHeader = Header("Tattoo");
        });
    }

    /// <summary>The reveal of a bought item: the card, its kind's banner with the count owned, and the wardrobe's completion.</summary>
    static GotGearCosmetic RevealPage(Transform page, CustomisationDataBase db, ConfirmPurchaseUI confirm, GameObject itemUI)
    {
        EndUIAccesory card = Headers(page, "Item");
        card.newIcon = Build.Label("NewIcon", card.transform, "New!").gameObject;
        // Each banner set is a one-element array: a hidden label named after the kind, with a
        // Count label inside it that is handed back through count.
        GameObject[] Banner(string kind, out TextMeshProUGUI count)
        {
            GameObject banner = Build.Label(kind + "Banner", page, kind).gameObject;
            count = Build.Label("Count", banner.transform);
            banner.SetActive(false);
            return new[] { banner };
        }
        GameObject gear = Build.Obj("GotGearCosmetic");
        GotGearCosmetic reveal = Build.Add<GotGearCosmetic>(gear, g =>
        {
            g.DB = db;
            g.endUiAccesory = card;
            g.confirmPanel = confirm;
            // The out arguments write straight into the component's count fields, so each banner
            // and its counter are made and assigned in one call.
            g.skinBannerSet = Banner("Skins", out g.skinBannerCount);
            g.headBannerSet = Banner("Hair", out g.headBannerCount);
            g.bodyBannerSet = Banner("Body", out g.bodyBannerCount);
            g.wristBannerSet = Banner("Wrists", out g.wristBannerCount);
            g.ankleBannerSet = Banner("Ankles", out g.ankleBannerCount);
            // Shoulder tattoos and thigh tattoos each get a single banner covering both left and
            // right.
            g.shoulderTattooBannerSet = Banner("ShoulderTattoos", out g.shoulderBannerCount);
            g.thighTattooBannerSet = Banner("ThighTattoos", out g.thighBannerCount);
            g.wardrobeCompletionText = Build.Label("Completion", page);
            g.skinPrefabUI = g.hairStylePrefabUI = g.headPrefabUI = g.buttPrefabUI = g.wraistsPrefabUI = g.anklePrefabUI = itemUI;
            g.leftShoulderPrefabUI = g.rightShoulderPrefabUI = g.leftThighPrefabUI = g.rightThighPrefabUI = itemUI;
        });
        Build.Add<GameobjectEvents>(gear, e =>
        {
            e.awake.AddListener(reveal.customAwake);
            e.destroy.AddListener(reveal.customOnDestroy);
        });
        return reveal;
    }

    /// <summary>The appearance page: the avatar (CharacterUI) and a slot for each free skin and hair.</summary>
    static GameObject AppearancePage(Transform canvas, CustomisationDataBase db)
    {
        // The page is opened by the menu's Appearance button and closed by Done.
        GameObject page = Build.UI("Appearance", canvas, false);
        GameObject avatar = Build.UI("Avatar", page.transform);
        GameObject hair = Build.UI("Hair", avatar.transform);
        // This single layer is CharacterUI's only hair layer, and the Face image is its only
        // skin-coloured image.
        AccessoryUI hairLayer = Build.Add<AccessoryUI>(hair, a =>
        {
            a.baseImage = Build.Image("Base", hair.transform);
            a.maskImage = Build.Image("Pattern", hair.transform);
        });
        CharacterUI character = Build.Add<CharacterUI>(avatar, c =>
        {
            c.skinColorThings = new[] { Build.Image("Face", avatar.transform) };
            c.hairLayers = new[] { hairLayer };
        });
        // Only free items get a slot. Each slot is a button named part plus id, so Skin with an id
        // printed as 3 makes Skin3, which press can reach.
        SelectAppearanceSlots[] Slots(CosmeticPart part, DB_Objects list) => list.list.Where(item => item.free).Select(item =>
        {
            Button button = Build.Button(part.ToString() + item.id, page.transform);
            GameObject layer = Build.UI("Layer", button.transform);
            Build.Add<AccessoryUI>(layer, a =>
            {
                a.baseImage = Build.Image("Base", layer.transform);
                a.maskImage = Build.Image("Pattern", layer.transform);
            });
            SelectAppearanceSlots slot = Build.Add<SelectAppearanceSlots>(button.gameObject, s =>
            {
                s.db = db;
                s.id = item.id;
                s.part = part;
                s.selected = Build.Label("Selected", button.transform, "Selected").gameObject;
            });
            // The click is wired after the slot component exists, so ChooseThis has a target.
            button.onClick.AddListener(slot.ChooseThis);
            return slot;
        }).ToArray();
        Build.Add<SelectAppearance>(page, s =>
        {
            s.characterUI = character;
            s.skinSlots = Slots(CosmeticPart.Skin, db.skinLists);
            s.hairSlots = Slots(CosmeticPart.Hair, db.hairLists);
        });
        Build.Button("Done", page.transform, () => page.SetActive(false));
        return page;
    }
}
