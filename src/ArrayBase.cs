/*
 * Base record for one cosmetic item: inspector fields for price, sale and lock state, plus access
 * to the player's saved state for that item. The pair of cosmeticPart and id picks the entry: each
 * lookup branches on cosmeticPart to choose a SaveLoadHandler array or a GeneralGameController
 * cosmetics slot, then uses id as the index or the compared value. Unlock writes through to the
 * save data and persists it, while EquipThis and UnEquipThis only raise static events that all
 * items share. Both cosmeticPart and id must be set before any of these calls.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

public class ArrayBase
{

    //Keep it for easy debugging for now
    private bool debugMode = false;

    [FoldoutGroup(title: "$Label")]
    public bool free = false;

    [HideInInspector]
    public CosmeticPart cosmeticPart;
    [FoldoutGroup(title: "$Label")]
    public bool forSale = true;
    [FoldoutGroup(title: "$Label")]
    public int price = 300;

    [FoldoutGroup(title: "$Label")]
    public bool locked;

    [FoldoutGroup(title: "$Label")]
    [HideInInspector]
    public int id;

    [FoldoutGroup(title: "$Label")]
    [HideInInspector]
    public ArrayBase[] list;


    [HideInInspector]
    public string name;

    [FoldoutGroup(title: "$Label")]
    [HideInInspector]
    public bool hasNotification
    {
        get
        {
            if (cosmeticPart == CosmeticPart.Skin)
            {
                return SaveLoadHandler.notificationData.skinsNotification[id];
            }
            else if (cosmeticPart == CosmeticPart.Hair)
            {
                return SaveLoadHandler.notificationData.hairNotification[id];
            }
            else if (cosmeticPart == CosmeticPart.Butt)
            {
                return SaveLoadHandler.notificationData.buttNotification[id];
            }
            else if (cosmeticPart == CosmeticPart.Wrist)
            {
                return SaveLoadHandler.notificationData.wraistNotification[id];
            }
            else if (cosmeticPart == CosmeticPart.Ankle)
            {
                return SaveLoadHandler.notificationData.ankleNotification[id];
            }
            else if (cosmeticPart == CosmeticPart.LeftShoulder)
            {
                return SaveLoadHandler.notificationData.leftShoulderNotification[id];
            }
            else if (cosmeticPart == CosmeticPart.RightThigh)
            {
                return SaveLoadHandler.notificationData.rightThighNotification[id];
            }

            return false;
        }
        set
        {
            if (cosmeticPart == CosmeticPart.Skin)
            {
                SaveLoadHandler.notificationData.skinsNotification[id] = value;
            }
            else if (cosmeticPart == CosmeticPart.Hair)
            {
                SaveLoadHandler.notificationData.hairNotification[id] = value;
            }
            else if (cosmeticPart == CosmeticPart.Butt)
            {
                SaveLoadHandler.notificationData.buttNotification[id] = value;
            }
            else if (cosmeticPart == CosmeticPart.Wrist)
            {
                SaveLoadHandler.notificationData.wraistNotification[id] = value;
            }
            else if (cosmeticPart == CosmeticPart.Ankle)
            {
                SaveLoadHandler.notificationData.ankleNotification[id] = value;
            }
            else if (cosmeticPart == CosmeticPart.LeftShoulder)
            {
                SaveLoadHandler.notificationData.leftShoulderNotification[id] = value;
            }
            else if (cosmeticPart == CosmeticPart.RightThigh)
            {
                SaveLoadHandler.notificationData.rightThighNotification[id] = value;
            }
        }
    }

    /// <summary>
    /// Heading for every FoldoutGroup("$Label") here, which Odin resolves to this property; for id
    /// 3 and name "Cap" it yields "ID : 3  Cap", with two spaces before the name.
    /// </summary>
    public string Label
    {
        get
        {
            return "ID : " + id.ToString() + "  " + name;
        }
    }

    /// <summary>
    /// Static, so one subscriber list is shared by every item; handlers receive the item and its
    /// part.
    /// </summary>
    public delegate void EquipItem(ArrayBase objLayered, CosmeticPart bodyPart);
    public static event EquipItem OnEquipItem;

    public delegate void UnEquipItem(ArrayBase objLayered, CosmeticPart bodyPart);
    public static event UnEquipItem OnUnEquipItem;



    /// <summary>
    /// Marks the item unlocked in memory and in the part's cosmeticData array, raises its
    /// notification flag, then persists with SaveCosmeticData. All nine parts have an unlock branch
    /// here; a part with no branch still saves but changes nothing in cosmeticData.
    /// </summary>
    public void Unlock()
    {
        locked = false;

        // Goes through the property, so RightShoulder and LeftThigh items get no notification flag
        // set here.
        hasNotification = true;

        if (cosmeticPart == CosmeticPart.Skin)
        {
            SaveLoadHandler.cosmeticData.skinsUnlocked[id] = true;
        }
        else if (cosmeticPart == CosmeticPart.Hair)
        {
            SaveLoadHandler.cosmeticData.hairUnlocked[id] = true;
        }
        else if (cosmeticPart == CosmeticPart.Butt)
        {
            SaveLoadHandler.cosmeticData.buttAccesariesUnlocked[id] = true;
        }
        else if (cosmeticPart == CosmeticPart.Wrist)
        {
            SaveLoadHandler.cosmeticData.wraistAccesariesUnlocked[id] = true;
        }
        else if (cosmeticPart == CosmeticPart.Ankle)
        {
            SaveLoadHandler.cosmeticData.ankleAccesariesUnlocked[id] = true;
        }
        else if (cosmeticPart == CosmeticPart.LeftShoulder)
        {
            SaveLoadHandler.cosmeticData.leftShoulderAccesariesUnlocked[id] = true;
        }
        else if (cosmeticPart == CosmeticPart.RightShoulder)
        {
            SaveLoadHandler.cosmeticData.rightShoulderAccesariesUnlocked[id] = true;
        }
        else if (cosmeticPart == CosmeticPart.LeftThigh)
        {
            SaveLoadHandler.cosmeticData.leftThighAccesariesUnlocked[id] = true;
        }
        else if (cosmeticPart == CosmeticPart.RightThigh)
        {
            SaveLoadHandler.cosmeticData.rightThighAccesariesUnlocked[id] = true;
        }

        // Called last, after the unlock flag has been written.
        SaveLoadHandler.SaveCosmeticData();
    }



    /// <summary>
    /// Only raises the static OnEquipItem event; what equipping does is left to subscribers. The
    /// null check skips the call when nobody has subscribed.
    /// </summary>
    public void EquipThis()
    {

        if (debugMode)
        {
            Debug.Log("onEquipItem  " + this.name + "  " + cosmeticPart);
        }

        if (OnEquipItem != null)
        {
            OnEquipItem(this, cosmeticPart);
        }
    }

    public void UnEquipThis()
    {
        Debug.Log("onUneEuipItem  " + this.name + "  " + cosmeticPart);

        if (OnUnEquipItem != null)
        {
            OnUnEquipItem(this, cosmeticPart);
        }
    }

    /// <summary>
    /// Compares id with the slot GeneralGameController.instance.cosmetics holds for this part;
    /// Wrist is checked against LeftWrist and Ankle against LeftAnkle. Returns false when no
    /// controller instance exists or the part has no branch. Example: a Hair item with id 2 is worn
    /// when HairStyle is 2.
    /// </summary>
    public bool isWearing()
    {
        if (GeneralGameController.instance != null)
        {
            if (cosmeticPart == CosmeticPart.Hair && GeneralGameController.instance.cosmetics.HairStyle == this.id)
            {
                return true;
            }
            else if (cosmeticPart == CosmeticPart.Skin && GeneralGameController.instance.cosmetics.SkinColor == this.id)
            {
                return true;
            }
            else if (cosmeticPart == CosmeticPart.Butt && GeneralGameController.instance.cosmetics.Butt == this.id)
            {
                return true;
            }
            else if (cosmeticPart == CosmeticPart.LeftShoulder && GeneralGameController.instance.cosmetics.LeftShoulder == this.id)
            {
                return true;
            }
            else if (cosmeticPart == CosmeticPart.RightShoulder && GeneralGameController.instance.cosmetics.RightShoulder == this.id)
            {
                return true;
            }
            else if (cosmeticPart == CosmeticPart.Wrist && GeneralGameController.instance.cosmetics.LeftWrist == this.id)
            {
                return true;
            }
            else if (cosmeticPart == CosmeticPart.Ankle && GeneralGameController.instance.cosmetics.LeftAnkle == this.id)
            {
                return true;
            }
            else if (cosmeticPart == CosmeticPart.RightThigh && GeneralGameController.instance.cosmetics.RightThigh == this.id)
            {
                return true;
            }
            else if (cosmeticPart == CosmeticPart.LeftThigh && GeneralGameController.instance.cosmetics.LeftThigh == this.id)
            {
                return true;
            }
        }
        return false;
    }
}
