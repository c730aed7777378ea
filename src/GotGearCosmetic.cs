/*
 * Reacts to a successful cosmetic purchase by showing the unlocked item and a progress banner for
 * its category, and lets the player start another purchase in that same category. Once customAwake
 * subscribes the handler to the static purchase event, each success hides every banner set. It
 * then converts the bought database item into an ItemWithPart and spawns it with a new-item
 * marker. Next it shows only the matching category's banners, with an unlocked/total count and the
 * overall completion figure. The converted item is kept in thisItemWithPart so UnlockOneMore can
 * reopen the confirm panel for that category's list.
 */
using UnityEngine;
using TMPro;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class GotGearCosmetic : MonoBehaviour
{
    /// <summary>
    /// Source of each category's item list and unlock count; the banner texts and the list handed
    /// to the confirm panel are both read from it.
    /// </summary>
    public CustomisationDataBase DB;

    public EndUIAccesory endUiAccesory;

    public ConfirmPurchaseUI confirmPanel;

    /// <summary>
    /// Each category has a set of banner objects that are toggled together, plus one text showing
    /// its count; the shoulder and thigh sets each serve both the left and right parts.
    /// </summary>
    public GameObject[] skinBannerSet;
    public TextMeshProUGUI skinBannerCount;

    public GameObject[] headBannerSet;
    public TextMeshProUGUI headBannerCount;

    public GameObject[] bodyBannerSet;
    public TextMeshProUGUI bodyBannerCount;

    public GameObject[] wristBannerSet;
    public TextMeshProUGUI wristBannerCount;

    public GameObject[] ankleBannerSet;
    public TextMeshProUGUI ankleBannerCount;

    public GameObject[] shoulderTattooBannerSet;
    public TextMeshProUGUI shoulderBannerCount;

    public GameObject[] thighTattooBannerSet;
    public TextMeshProUGUI thighBannerCount;

    public TextMeshProUGUI wardrobeCompletionText;

    public UnityEvent onEnoughCoins;
    public UnityEvent onNotEnoughCoins;

    /// <summary>
    /// Holds the last purchased item as built by DBitemToItemWithPart; it is only assigned when a
    /// purchase success event runs, and UnlockOneMore reads it.
    /// </summary>
    public ItemWithPart thisItemWithPart;

    /// <summary>
    /// One UI prefab per cosmetic part, chosen in DBitemToItemWithPart when building the item that
    /// gets spawned.
    /// </summary>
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
    /// The owner has to call this before purchases can reach this component, and pair it with
    /// customOnDestroy. The event is static, so a handler left subscribed would keep being invoked
    /// on this component after it is destroyed.
    /// </summary>
    public void customAwake()
    {
        ConfirmPurchaseUI.OnSuccessPurchase += ConfirmPurchaseUI_OnSuccessPurchase;
    }

    public void customOnDestroy()
    {
        ConfirmPurchaseUI.OnSuccessPurchase -= ConfirmPurchaseUI_OnSuccessPurchase;
    }

    private void ConfirmPurchaseUI_OnSuccessPurchase(ArrayBase itemBase, CosmeticPart bodyPart)
    {
        // Every banner set is switched off first. After the branch below, only the purchased
        // category's banners are then visible, even if an earlier purchase showed a different
        // category.
        for (int i = 0; i < skinBannerSet.Length; i++)
        {
            skinBannerSet[i].SetActive(false);
        }
        for (int i = 0; i < headBannerSet.Length; i++)
        {
            headBannerSet[i].SetActive(false);
        }
        for (int i = 0; i < bodyBannerSet.Length; i++)
        {
            bodyBannerSet[i].SetActive(false);
        }
        for (int i = 0; i < wristBannerSet.Length; i++)
        {
            wristBannerSet[i].SetActive(false);
        }
        for (int i = 0; i < ankleBannerSet.Length; i++)
        {
            ankleBannerSet[i].SetActive(false);
        }
        for (int i = 0; i < shoulderTattooBannerSet.Length; i++)
        {
            shoulderTattooBannerSet[i].SetActive(false);
        }
        for (int i = 0; i < thighTattooBannerSet.Length; i++)
        {
            thighTattooBannerSet[i].SetActive(false);
        }

        // The item's cosmeticPart decides which list and prefab go with it, so the spawned icon
        // matches the bought part.
        thisItemWithPart = DBitemToItemWithPart(itemBase);
        endUiAccesory.SpawnAccesory(thisItemWithPart);
        endUiAccesory.ShowNewIcon(true);

        if(thisItemWithPart.part == CosmeticPart.Skin)
        {
            // The count reads unlocked over total; for example, 3 unlocked out of a 10-item list
            // gives 3/10.
            skinBannerCount.text = DB.skinLists.unlockedCount().ToString()+"/"+DB.skinLists.list.Length.ToString();
            for (int i = 0; i < skinBannerSet.Length; i++)
            {
                skinBannerSet[i].SetActive(true);
            }
        }
        else if(thisItemWithPart.part == CosmeticPart.Hair)
        {
            headBannerCount.text = DB.hairLists.unlockedCount().ToString()+"/"+DB.hairLists.list.Length.ToString();
            for (int i = 0; i < headBannerSet.Length; i++)
            {
                headBannerSet[i].SetActive(true);
            }
        }
        else if(thisItemWithPart.part == CosmeticPart.Butt)
        {
            bodyBannerCount.text = DB.buttLists.unlockedCount().ToString()+"/"+DB.buttLists.list.Length.ToString();
            for (int i = 0; i < bodyBannerSet.Length; i++)
            {
                bodyBannerSet[i].SetActive(true);
            }
        }
        else if(thisItemWithPart.part == CosmeticPart.Wrist)
        {
            wristBannerCount.text = DB.wraistLists.unlockedCount().ToString()+"/"+DB.wraistLists.list.Length.ToString();
            for (int i = 0; i < wristBannerSet.Length; i++)
            {
                wristBannerSet[i].SetActive(true);
            }
        }
        else if(thisItemWithPart.part == CosmeticPart.Ankle)
        {
            ankleBannerCount.text = DB.ankleLists.unlockedCount().ToString()+"/"+DB.ankleLists.list.Length.ToString();
            for (int i = 0; i < ankleBannerSet.Length; i++)
            {
                ankleBannerSet[i].SetActive(true);
            }
        }
        else if(thisItemWithPart.part == CosmeticPart.LeftShoulder || thisItemWithPart.part == CosmeticPart.RightShoulder)
        {
            // Left and right shoulder purchases share this one banner set and count text.
            shoulderBannerCount.text = DB.leftShoulderLists.unlockedCount().ToString()+"/"+DB.leftShoulderLists.list.Length.ToString();
            for (int i = 0; i < shoulderTattooBannerSet.Length; i++)
            {
                shoulderTattooBannerSet[i].SetActive(true);
            }
        }
        else if(thisItemWithPart.part == CosmeticPart.LeftThigh || thisItemWithPart.part == CosmeticPart.RightThigh)
        {
            // Left and right thigh purchases share this one banner set and count text.
            thighBannerCount.text = DB.rightThighLists.unlockedCount().ToString()+"/"+DB.rightThighLists.list.Length.ToString();
            for (int i = 0; i < thighTattooBannerSet.Length; i++)
            {
                thighTattooBannerSet[i].SetActive(true);
            }
        }

        // Shows the database-wide completion value's string form followed by a percent sign, so a
        // rate of 40 shows as 40%.
        wardrobeCompletionText.text = DB.CosmeticCompletionRate().ToString()+"%";
    }

    /// <summary>
    /// Offers one more purchase from the same category as the last success by passing the confirm
    /// panel that category's full list and part, then fires onEnoughCoins. It relies on a purchase
    /// event having already set thisItemWithPart.
    /// </summary>
    public void UnlockOneMore()
    {
        confirmPanel.AccessorySlotUI_OnReadyPurchase(thisItemWithPart.arrayLayered, thisItemWithPart.part);
        onEnoughCoins.Invoke();
    }

    /// <summary>
    /// Maps a database item to its category by its cosmeticPart, pairing it with that category's
    /// list and prefab. Unlike the banners, the left and right shoulder and thigh parts each get
    /// their own list and prefab here.
    /// </summary>
    ItemWithPart DBitemToItemWithPart(ArrayBase item)
    {
        Debug.Log(item.name);
        ItemWithPart newItem = new ItemWithPart();
        newItem.item = item;
        newItem.id = item.id;
        if(item.cosmeticPart == CosmeticPart.Skin)
        {
            newItem.part = CosmeticPart.Skin;
            newItem.arrayLayered = DB.skinLists.list;
            newItem.prefab = skinPrefabUI;
        }
        else if(item.cosmeticPart == CosmeticPart.Hair)
        {
            newItem.part = CosmeticPart.Hair;
            newItem.arrayLayered = DB.hairLists.list;
            newItem.prefab = hairStylePrefabUI;
        }
        else if(item.cosmeticPart == CosmeticPart.Butt)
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
        else if (item.cosmeticPart == CosmeticPart.LeftShoulder)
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
            // Any part not matched above logs an error, and the method returns null instead of an
            // item.
            Debug.LogError("Unassigned cosmetic type");
            return null;
        }
        return newItem;
    }
}
