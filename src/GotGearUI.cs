/*
 * Shows the cosmetic granted at the end of a round and unlocks it. On enable it rebuilds itemList
 * from the locked entries of every DB part list, hides all part banners and, one frame later,
 * DelayOnEnable fills the firstGear slot. The slot gets the next locked preset, indexed by the
 * saved getGearSeenCount, or otherwise a random item from itemList. TempUnlock unlocks the pick,
 * shows its part banner with an unlocked/total count and the wardrobe percentage, and spawns it in
 * the slot. A completed reward ad, or the noAds flag, runs the same routine into bonusGear, and
 * each run increments and saves getGearSeenCount.
 */
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

//Display unlocked item with pose.
public class GotGearUI : MonoBehaviour
{
    public delegate void PoseUnlockedCosmetic(ArrayBase itemBase, CosmeticPart bodyPart);
    public static event PoseUnlockedCosmetic OnPoseUnlockedCosmetic;

    /// <summary>
    /// Private and initialised to true, so every Debug.Log guarded by it in this class runs; it
    /// does not appear in the inspector.
    /// </summary>
    private bool debugMode = true;
    /// <summary>
    /// When true, AddToList also takes already unlocked entries, so a roll can land on owned gear;
    /// TempUnlock then shows no new icon for it.
    /// </summary>
    public bool allowUnlocked = false;
    /// <summary>
    /// Percent chance of offering the extra gear once getGearSeenCount is above 1. Random.Range(0,
    /// 100) yields 0..99, so at 50 the values 0..49 pass, which is 50 of 100; at 0 it never passes
    /// and at 100 it always does.
    /// </summary>
    [Range (0,100)]public float bonusCosmeticRate = 50.0f;

    public CustomisationDataBase DB;
    /// <summary>
    /// Rebuilt on every enable by GetLockedList. Granted entries are removed from it so the bonus
    /// roll in the same showing cannot repeat the first item.
    /// </summary>
    [HideInInspector] public List<ItemWithPart> itemList = new List<ItemWithPart>();
    /// <summary>
    /// Parts a random pick may still land on, filled by Reset. Each successful random pick removes
    /// one entry, so every listed part is granted at most once from this list.
    /// </summary>
    private List<CosmeticPart> tempUnlockedParts = new List<CosmeticPart>();

    /// <summary>
    /// Raised when the random path is reached and itemList is empty, so no item can be granted.
    /// </summary>
    public UnityEvent noLockedItem;
    public UnityEvent onRewardAdCompleted;
    public UnityEvent onRewardAdIncomplete;

    /// <summary>
    /// Walked from index getGearSeenCount onward; each entry's id indexes into the DB list for its
    /// part, so an id past that list's length throws.
    /// </summary>
    [HeaderAttribute("Only assign part and ID")]
    public IDWithPart[] presetUnlockItems;

    
    /// <summary>
    /// The name is read only for the log; a null objLayered logs an empty name and equips nothing.
    /// </summary>
    public void onEquipItem(AccesariesLayeredDB objLayered, CosmeticPart bodyPart)
    {
        string name = string.Empty;
        if (objLayered != null)
        {
            name = objLayered.name;
        }

        if (debugMode) { Debug.Log("onEquipItem  " + name + "  " + bodyPart.ToString()); }


        if (objLayered != null)
            objLayered.EquipThis();

    }

    /// <summary>
    /// Set by AdCompleted and cleared in OnDisable. While true, DelayOnEnable does not offer the
    /// get-extra button again, so one showing grants at most one bonus.
    /// </summary>
    bool bonusUnlocked = false;
    public EndUIAccesory firstGear;
    public EndUIAccesory bonusGear;
    public GameObject getBonusGear;
    public TextMeshProUGUI wardrobeCompletionText;
    /// <summary>
    /// Subscribes first so an ad result that arrives while this screen is up reaches this object.
    /// The list is rebuilt before the coroutine reads it, and every banner is hidden so that only
    /// the part unlocked this time is shown.
    /// </summary>
    void OnEnable()
    {
        AdManager.OnIncentivizedCallBack += AdManager_OnIncentivizedCallBack;

        GetLockedList();

        skinBannerSet.SetActive(false);
        headBannerSet.SetActive(false);
        bodyBannerSet.SetActive(false);
        wristBannerSet.SetActive(false);
        ankleBannerSet.SetActive(false);
        shoulderTattooBannerSet.SetActive(false);
        thighTattooBannerSet.SetActive(false);

        StartCoroutine(DelayOnEnable(firstGear));
    }

    /// <summary>
    /// Pairs with the subscription in OnEnable, so toggling through Reroll never stacks handlers.
    /// Clearing bonusUnlocked lets the next showing offer the bonus again.
    /// </summary>
    void OnDisable()
    {
        AdManager.OnIncentivizedCallBack -= AdManager_OnIncentivizedCallBack;

        bonusUnlocked = false;
    }

    /// <summary>
    /// Unity editor message; it fills the parts allowed for random picks. RightShoulder and
    /// LeftThigh are not among them.
    /// </summary>
    void Reset()
    {
        tempUnlockedParts.Clear();

        tempUnlockedParts.Add(CosmeticPart.Skin);
        tempUnlockedParts.Add(CosmeticPart.Hair);
        tempUnlockedParts.Add(CosmeticPart.Butt);
        tempUnlockedParts.Add(CosmeticPart.Wrist);
        tempUnlockedParts.Add(CosmeticPart.Ankle);
        tempUnlockedParts.Add(CosmeticPart.LeftShoulder);
        tempUnlockedParts.Add(CosmeticPart.RightThigh);

    }

    /// <summary>
    /// Shows the get-extra button 2.5 seconds after the call.
    /// </summary>
    private IEnumerator DelayShowGetExtra()
    {
        yield return new WaitForSeconds(2.5f);
        getBonusGear.gameObject.SetActive(true);
    }

    /// <summary>
    /// Hides the bonus slot first, so its new contents appear only after the 2.5 second wait.
    /// </summary>
    private IEnumerator DelayShowBonusReward()
    {
        bonusGear.gameObject.SetActive(false);
        yield return new WaitForSeconds(2.5f);
        bonusGear.gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits for the end of the frame, then grants one item into uiSlot. The bonus button always
    /// appears for seen counts 0 and 1, and by chance afterwards. The preset path runs first, and
    /// the random path runs only if no locked preset was found.
    /// </summary>
    IEnumerator DelayOnEnable(EndUIAccesory uiSlot)
    {
        yield return new WaitForEndOfFrame();
        bool seenAll = true;
        int seenCount = SaveLoadHandler.coreData.getGearSeenCount;
        if (!bonusUnlocked)
        {
            if (seenCount > 1)
            {
                if (Random.Range(0, 100) < bonusCosmeticRate)
                {
                    StartCoroutine(DelayShowGetExtra());
                }
            }
            else
            {
                StartCoroutine(DelayShowGetExtra());
            }
        }

        // Example: three presets and seenCount 1 try index 1, then index 2 if index 1 is already
        // unlocked; seenCount 3 or more skips presets entirely.
        if (seenCount < presetUnlockItems.Length)
        {
            if (debugMode)
            {
                Debug.Log("Start using preset cosmetics");
            }
            for (int i = seenCount; i < presetUnlockItems.Length; i++)
            {
                // A part not in this chain leaves the value null, and the entry is passed over.
                ItemWithPart presetCosmetic = null;
                if (presetUnlockItems[i].part == CosmeticPart.Skin)
                    presetCosmetic = DBitemToItemWithPart(DB.skinLists.list[presetUnlockItems[i].id]);
                else if (presetUnlockItems[i].part == CosmeticPart.Hair)
                    presetCosmetic = DBitemToItemWithPart(DB.hairLists.list[presetUnlockItems[i].id]);
                else if (presetUnlockItems[i].part == CosmeticPart.Butt)
                    presetCosmetic = DBitemToItemWithPart(DB.buttLists.list[presetUnlockItems[i].id]);
                else if (presetUnlockItems[i].part == CosmeticPart.Wrist)
                    presetCosmetic = DBitemToItemWithPart(DB.wraistLists.list[presetUnlockItems[i].id]);
                else if (presetUnlockItems[i].part == CosmeticPart.Ankle)
                    presetCosmetic = DBitemToItemWithPart(DB.ankleLists.list[presetUnlockItems[i].id]);
                else if (presetUnlockItems[i].part == CosmeticPart.LeftShoulder)
                    presetCosmetic = DBitemToItemWithPart(DB.leftShoulderLists.list[presetUnlockItems[i].id]);
                else if (presetUnlockItems[i].part == CosmeticPart.RightShoulder)
                    presetCosmetic = DBitemToItemWithPart(DB.rightShoulderLists.list[presetUnlockItems[i].id]);
                else if (presetUnlockItems[i].part == CosmeticPart.LeftThigh)
                    presetCosmetic = DBitemToItemWithPart(DB.leftThighLists.list[presetUnlockItems[i].id]);
                else if (presetUnlockItems[i].part == CosmeticPart.RightThigh)
                    presetCosmetic = DBitemToItemWithPart(DB.rightThighLists.list[presetUnlockItems[i].id]);

                if (debugMode && presetCosmetic != null)
                { 
                    Debug.Log(presetCosmetic.item.name + "  < Item  " + presetCosmetic.item.id + "  < Item ID  " + presetCosmetic.item.cosmeticPart + "  < Item Part  "); 
                }

                // Only a still-locked preset is granted; the break stops at the first one, and
                // clearing seenAll skips the random path below.
                if (presetCosmetic != null && presetCosmetic.item.locked)
                {
                    TempUnlock(presetCosmetic, uiSlot);
                    // Removes by item reference, so the bonus roll that follows cannot pick the
                    // same preset.
                    itemList.RemoveAll(x => x.item == presetCosmetic.item);
                    seenAll = false;
                    break;
                }
            }
        }

        if (debugMode) { Debug.Log("Seen all"); }

        if (seenAll)
        {
            if (itemList.Count > 0)
            {
                bool isFound = false;
                int randomIndex = 0;
                // Up to 100 random picks, stopping at the first whose part is still in
                // tempUnlockedParts. If none match, for example when that list is empty, the last
                // pick left in uiSlot.thisItem is granted anyway.
                for (int triesLeft = 100; isFound == false && triesLeft > 0; triesLeft--)
                {
                    randomIndex = Random.Range(0, itemList.Count);

                    uiSlot.thisItem = itemList[randomIndex];

                    if (tempUnlockedParts.Count > 0)
                    {
                        for (int i = 0; i < tempUnlockedParts.Count; i++)
                        {
                            if (tempUnlockedParts[i] == itemList[randomIndex].part)
                            {
                                isFound = true;
                                // The part is consumed here, so later random picks in this session
                                // favour other parts.
                                tempUnlockedParts.Remove(tempUnlockedParts[i]);
                                break;
                            }
                        }
                    }
                }

                if (debugMode)
                {
                    Debug.Log("Collected item " + uiSlot.thisItem.item.name + "  Part : " + uiSlot.thisItem.part.ToString() + "  ID = " + uiSlot.thisItem.item.id);
                }
                TempUnlock(uiSlot.thisItem, uiSlot);

                // Drops the granted item so a following bonus roll chooses from what is left.
                itemList.Remove(uiSlot.thisItem);
            }
            else
                noLockedItem.Invoke();
        }
        // Runs on every path, including the one with no locked item. The bonus run therefore also
        // advances the preset index: a first showing at count 0 grants preset 0, and its bonus
        // grants preset 1.
        SaveLoadHandler.coreData.getGearSeenCount++;
        SaveLoadHandler.SaveCoreData();
    }

    /// <summary>
    /// Unlocks only if the item is still locked, marking it with the new icon. The banner count is
    /// read after Unlock, so it includes this item: with 3 of 10 skins unlocked before, it shows
    /// "4/10". Both shoulder parts use the left shoulder counts, and both thigh parts use the right
    /// thigh counts.
    /// </summary>
    public void TempUnlock(ItemWithPart item, EndUIAccesory UIslot)
    {
        UIslot.thisItem = item;
        if (UIslot.thisItem.item.locked)
        {
            UIslot.thisItem.item.Unlock();
            UIslot.ShowNewIcon(true);
        }
        else
        {
            UIslot.ShowNewIcon(false);
        }

        if (item.part == CosmeticPart.Skin)
        {
            skinBannerCount.text = DB.skinLists.unlockedCount().ToString() + "/" + DB.skinLists.list.Length.ToString();
            skinBannerSet.SetActive(true);
        }
        else if (item.part == CosmeticPart.Hair)
        {
            headBannerCount.text = DB.hairLists.unlockedCount().ToString() + "/" + DB.hairLists.list.Length.ToString();
            headBannerSet.SetActive(true);
        }
        else if (item.part == CosmeticPart.Butt)
        {
            bodyBannerCount.text = DB.buttLists.unlockedCount().ToString() + "/" + DB.buttLists.list.Length.ToString();
            bodyBannerSet.SetActive(true);
        }
        else if (item.part == CosmeticPart.Wrist)
        {
            wristBannerCount.text = DB.wraistLists.unlockedCount().ToString() + "/" + DB.wraistLists.list.Length.ToString();
            wristBannerSet.SetActive(true);
        }
        else if (item.part == CosmeticPart.Ankle)
        {
            ankleBannerCount.text = DB.ankleLists.unlockedCount().ToString() + "/" + DB.ankleLists.list.Length.ToString();
            ankleBannerSet.SetActive(true);
        }
        else if (item.part == CosmeticPart.LeftShoulder || item.part == CosmeticPart.RightShoulder)
        {
            shoulderBannerCount.text = DB.leftShoulderLists.unlockedCount().ToString() + "/" + DB.leftShoulderLists.list.Length.ToString();
            shoulderTattooBannerSet.SetActive(true);
        }
        else if (item.part == CosmeticPart.LeftThigh || item.part == CosmeticPart.RightThigh)
        {
            thighBannerCount.text = DB.rightThighLists.unlockedCount().ToString() + "/" + DB.rightThighLists.list.Length.ToString();
            thighTattooBannerSet.SetActive(true);
        }

        // Spawns the item's visual in the slot after the banner is set.
        UIslot.SpawnAccesory(UIslot.thisItem);

        // The completion percentage is read after the unlock, so it counts this item.
        wardrobeCompletionText.text = DB.CosmeticCompletionRate().ToString() + "%";
    }

    /// <summary>
    /// Lists are appended in this part order, which sets the index range Random.Range picks from in
    /// DelayOnEnable.
    /// </summary>
    internal void GetLockedList()
    {
        itemList.Clear();
        AddToList(DB.skinLists.list);
        AddToList(DB.hairLists.list);
        AddToList(DB.buttLists.list);
        AddToList(DB.wraistLists.list);
        AddToList(DB.ankleLists.list);
        AddToList(DB.leftShoulderLists.list);
        AddToList(DB.rightShoulderLists.list);
        AddToList(DB.leftThighLists.list);
        AddToList(DB.rightThighLists.list);

    }

    /// <summary>
    /// Takes every entry when allowUnlocked is set, and otherwise only locked ones.
    /// </summary>
    private void AddToList(ArrayBase[] array)
    {
        for (int i = 0; i < array.Length; i++)
        {
            if ( (allowUnlocked || array[i].locked) )
            {
                ItemWithPart item = DBitemToItemWithPart(array[i]);

                itemList.Add(item);

            }
        }

    }

    /// <summary>
    /// Wraps a DB entry with its part, the whole DB list it belongs to and the UI prefab for that
    /// part. An unknown part logs an error and returns null.
    /// </summary>
    ItemWithPart DBitemToItemWithPart (ArrayBase item)
    {
        ItemWithPart newItem = new ItemWithPart();
        newItem.item = item;
        newItem.id = item.id;
        if (item.cosmeticPart == CosmeticPart.Skin)
        {
            newItem.part = CosmeticPart.Skin;
            newItem.arrayLayered = DB.skinLists.list;
            newItem.prefab = skinPrefabUI;
        }
        else if (item.cosmeticPart == CosmeticPart.Hair)
        {
            newItem.part = CosmeticPart.Hair;
            newItem.arrayLayered = DB.hairLists.list;
            newItem.prefab = hairStylePrefabUI;
        }
        else if (item.cosmeticPart == CosmeticPart.Butt)
        {
            newItem.part = CosmeticPart.Butt;
            newItem.arrayLayered = DB.buttLists.list;
            newItem.prefab = buttPrefabUI;
        }
        else if (item.cosmeticPart == CosmeticPart.Wrist)
        {
            newItem.part = CosmeticPart.Wrist;
            newItem.arrayLayered = DB.wraistLists.list;
            newItem.prefab = wraistsPrefabUI;
        }
        else if (item.cosmeticPart == CosmeticPart.Ankle)
        {
            newItem.part = CosmeticPart.Ankle;
            newItem.arrayLayered = DB.ankleLists.list;
            newItem.prefab = anklePrefabUI;
        }
        else if(item.cosmeticPart == CosmeticPart.LeftShoulder)
        {
            newItem.part = CosmeticPart.LeftShoulder;
            newItem.arrayLayered = DB.leftShoulderLists.list;
            newItem.prefab = leftShoulderPrefabUI;
        }
        else if (item.cosmeticPart == CosmeticPart.RightShoulder)
        {
            newItem.part = CosmeticPart.RightShoulder;
            newItem.arrayLayered = DB.rightShoulderLists.list;
            newItem.prefab = rightShoulderPrefabUI;
        }
        else if (item.cosmeticPart == CosmeticPart.LeftThigh)
        {
            newItem.part = CosmeticPart.LeftThigh;
            newItem.arrayLayered = DB.leftThighLists.list;
            newItem.prefab = leftThighPrefabUI;
        }
        else if (item.cosmeticPart == CosmeticPart.RightThigh)
        {
            newItem.part = CosmeticPart.RightThigh;
            newItem.arrayLayered = DB.rightThighLists.list;
            newItem.prefab = rightThighPrefabUI;
        }
        else
        {
            Debug.LogError("Unassigned cosmetic type");
            newItem = null;
        }
        return newItem;
    }

    /// <summary>
    /// Toggling the object runs OnDisable then OnEnable, which clears bonusUnlocked, rebuilds the
    /// list, hides the banners and rolls again; that roll also increments the seen count.
    /// </summary>
    public void Reroll()
    {
        gameObject.SetActive(false);
        gameObject.SetActive(true);
    }

    #region Ad request stuff 

    /// <summary>
    /// Players with noAds get the reward at once without an ad; otherwise this object is passed as
    /// the source so the callback can be matched.
    /// </summary>
    public void RewardAdRequest()
    {
        if (!SaveLoadHandler.coreData.noAds)
        {
            AdManager.instance.ShowRewardAd(gameObject);
        }
        else
        {
            AdCompleted();
        }
    }

    /// <summary>
    /// Results whose sourceObject is not this object are ignored, so ads requested by other screens
    /// do not grant gear here.
    /// </summary>
    private void AdManager_OnIncentivizedCallBack(bool wasSuccessful, GameObject sourceObject)
    {
        //if the ad played in entirety
        if (wasSuccessful && sourceObject == gameObject)
        {
            AdCompleted();
        }
        else if (!wasSuccessful && sourceObject == gameObject)
        {
            onRewardAdIncomplete.Invoke();
        }
    }

    /// <summary>
    /// bonusUnlocked is set before the coroutine starts, so the bonus run does not offer the extra
    /// button again.
    /// </summary>
    void AdCompleted()
    {
        bonusUnlocked = true;
        StartCoroutine(DelayOnEnable(bonusGear));

        StartCoroutine(DelayShowBonusReward());

        onRewardAdCompleted.Invoke();
    }

    #endregion


    #region Prefab stuff
    [FoldoutGroup("Prefab References")]
    public GameObject skinPrefabUI;
    [FoldoutGroup("Prefab References")]
    public GameObject hairStylePrefabUI;
    [FoldoutGroup("Prefab References")]
    public GameObject headPrefabUI;
    [FoldoutGroup("Prefab References")]
    public GameObject buttPrefabUI;
    [FoldoutGroup("Prefab References")]
    public GameObject wraistsPrefabUI;
    [FoldoutGroup("Prefab References")]
    public GameObject anklePrefabUI;
    [FoldoutGroup("Prefab References")]
    public GameObject leftShoulderPrefabUI;
    [FoldoutGroup("Prefab References")]
    public GameObject rightShoulderPrefabUI;
    [FoldoutGroup("Prefab References")]
    public GameObject leftThighPrefabUI;
    [FoldoutGroup("Prefab References")]
    public GameObject rightThighPrefabUI;

    /// <summary>
    /// Banner and count pairs shown by TempUnlock; the shoulder and thigh pairs each serve both
    /// sides.
    /// </summary>
    public GameObject skinBannerSet;
    public TextMeshProUGUI skinBannerCount;

    public GameObject headBannerSet;
    public TextMeshProUGUI headBannerCount;

    public GameObject bodyBannerSet;
    public TextMeshProUGUI bodyBannerCount;

    public GameObject wristBannerSet;
    public TextMeshProUGUI wristBannerCount;

    public GameObject ankleBannerSet;
    public TextMeshProUGUI ankleBannerCount;

    public GameObject shoulderTattooBannerSet;
    public TextMeshProUGUI shoulderBannerCount;

    public GameObject thighTattooBannerSet;
    public TextMeshProUGUI thighBannerCount;

    #endregion

}
