/*
 * Drives one selectable cosmetic slot in a customization list. It receives an item array, an index
 * and a body part, draws the item's layers through its child AccessoryUI components, and shows
 * locked, purchased and in-use markers. A click equips an unlocked item, or opens the purchase
 * flow for a locked one and raises OnReadyPurchase with the slot's whole list. Every slot listens
 * to the static equip, unequip and purchase events, so equipping one item changes the in-use
 * marker on all slots of the same part. The marker is also set from the saved cosmetics in Start
 * and CheckWearing.
 */
using TMPro;
using UnityEngine;

public class AccessorySlotUI : MonoBehaviour
{
    /// <summary>
    /// Raised by PurchaseThis with the slot's full item list, not the single item, together with
    /// the slot's part.
    /// </summary>
    public delegate void ReadyPurchase(AccesariesLayeredDB[] list, CosmeticPart bodyPart);
    public static event ReadyPurchase OnReadyPurchase;

    /// <summary>
    /// Set by AssignItemUILayered. Every event handler compares incoming parts against it, so slots
    /// of other parts ignore those events.
    /// </summary>
    [HideInInspector] public CosmeticPart part;
    public AccesariesLayeredDB thisItemLayered;
    /// <summary>
    /// Same object as thisItemLayered, held as ArrayBase so it can be compared with the ArrayBase
    /// values passed by the equip and purchase events. CheckWearing binds it again.
    /// </summary>
    private ArrayBase thisItemBase;
    [Header("References")]
    public GameObject purchasedUI;
    public GameObject useMeUI;
    public GameObject lockedUI;
    public Transform itemSpawnPoint;
    public ScrollLockCustom parentScroll;
    public TextMeshProUGUI idText;
    public TextMeshProUGUI priceTxt;
    public CheckCosmeticNotification notification;

    public AccessoryUI[] accUI;
    [Sirenix.OdinInspector.ReadOnly]
    public int indexInScrollSnap; //Set in Generic Customization Script

    /// <summary>
    /// The whole array passed to AssignItemUILayered; it is only forwarded when a purchase starts.
    /// </summary>
    AccesariesLayeredDB[] thisItemList;

    #region Subscribe Events

    /// <summary>
    /// Subscribing in Awake, before Start, lets the slot react to events raised during setup.
    /// OnDestroy removes the same three handlers so the static events stop calling into destroyed
    /// slots.
    /// </summary>
    private void Awake()
    {
        ArrayBase.OnEquipItem += ArrayBase_OnEquipItem;
        ArrayBase.OnUnEquipItem += ArrayBase_OnUnEquipItem;
        ConfirmPurchaseUI.OnSuccessPurchase += ConfirmPurchaseUI_OnSuccessPurchase;
    }

    private void Start()
    {
        // Shows the in-use marker when the saved id for this slot's part equals this item's id.
        // For Wrist and Ankle the left-side saved value is compared, and parts not listed leave
        // the marker as it is.
        GeneralGameController.CosmeticSetUp cosmeticsData = GeneralGameController.instance.cosmetics;

        //Check equipped items to show [USING]
        if (part == CosmeticPart.Skin)
        {
            if (cosmeticsData.SkinColor == thisItemLayered.id)
                useMeUI.SetActive(true);
            else
                useMeUI.SetActive(false);
        }
        else if (part == CosmeticPart.Hair)
        {
            if (cosmeticsData.HairStyle == thisItemLayered.id)
                useMeUI.SetActive(true);
            else
                useMeUI.SetActive(false);
        }
        else if (part == CosmeticPart.Butt)
        {
            if (cosmeticsData.Butt == thisItemLayered.id)
                useMeUI.SetActive(true);
            else
                useMeUI.SetActive(false);
        }
        else if (part == CosmeticPart.LeftShoulder)
        {
            if (cosmeticsData.LeftShoulder == thisItemLayered.id)
                useMeUI.SetActive(true);
            else
                useMeUI.SetActive(false);
        }
        else if (part == CosmeticPart.RightShoulder)
        {
            if (cosmeticsData.RightShoulder == thisItemLayered.id)
                useMeUI.SetActive(true);
            else
                useMeUI.SetActive(false);
        }
        else if (part == CosmeticPart.Wrist)
        {
            if (cosmeticsData.LeftWrist == thisItemLayered.id)
                useMeUI.SetActive(true);
            else
                useMeUI.SetActive(false);
        }
        else if (part == CosmeticPart.Ankle)
        {
            if (cosmeticsData.LeftAnkle == thisItemLayered.id)
                useMeUI.SetActive(true);
            else
                useMeUI.SetActive(false);
        }
        else if (part == CosmeticPart.LeftThigh)
        {
            if (cosmeticsData.LeftThigh == thisItemLayered.id)
                useMeUI.SetActive(true);
            else
                useMeUI.SetActive(false);
        }
        else if (part == CosmeticPart.RightThigh)
        {
            if (cosmeticsData.RightThigh == thisItemLayered.id)
                useMeUI.SetActive(true);
            else
                useMeUI.SetActive(false);
        }

    }

    #endregion

    private void OnDestroy()
    {
        ArrayBase.OnEquipItem -= ArrayBase_OnEquipItem;
        ArrayBase.OnUnEquipItem -= ArrayBase_OnUnEquipItem;
        ConfirmPurchaseUI.OnSuccessPurchase -= ConfirmPurchaseUI_OnSuccessPurchase;
    }

    /// <summary>
    /// Acts only when the purchased object is this slot's item and the part matches. It then
    /// refreshes the lock overlay from the item's locked flag, equips the item, scrolls back to
    /// this slot and updates the notification.
    /// </summary>
    private void ConfirmPurchaseUI_OnSuccessPurchase(ArrayBase itemBase, CosmeticPart bodyPart)
    {
        if (itemBase == thisItemBase && part == bodyPart)
        {
            CheckLocked(itemBase.locked);
            itemBase.EquipThis();

            if (parentScroll != null)
            {
                //warp to the correct scroll index
                parentScroll.UpdateScroll();
                StartCoroutine(DelayJumpToButton());
            }

            notification.OnInteraction();
        }
    }

    /// <summary>
    /// Waits for the end of two frames after UpdateScroll before jumping to this slot's scroll
    /// index.
    /// </summary>
    System.Collections.IEnumerator DelayJumpToButton()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        parentScroll.JumpToButton(indexInScrollSnap);
    }

    /// <summary>
    /// Unequipping this item hides its marker. For Hair and Skin, unequipping another item of the
    /// same part makes the slot with id 0 show its marker, because that item counts as the default.
    /// </summary>
    private void ArrayBase_OnUnEquipItem(ArrayBase objLayered, CosmeticPart bodyPart)
    {
        if (objLayered == thisItemLayered)
        {
            //hide using.
            useMeUI.SetActive(false);
        }
        else if (bodyPart == part && (bodyPart == CosmeticPart.Hair || bodyPart == CosmeticPart.Skin))
        {
            //default equip, if unequip.
            if (thisItemBase.id == 0)
                useMeUI.SetActive(true);
        }
    }

    private void ArrayBase_OnEquipItem(ArrayBase objLayered, CosmeticPart bodyPart)
    {
        // Each slot hears every equip; only those of its own part move its marker.
        if (bodyPart != part)
        {
            return;
        }
        // Equipping another item of the part hides this one's marker; equipping this item again
        // while it is marked acts as a toggle and unequips it.
        if (useMeUI.activeSelf == false)
        {
            // With the marker off, only this slot's own item turns it on. With the marker on,
            // equipping this item again unequips it, except for the id 0 Hair or Skin item, which
            // stays.
            if (objLayered == thisItemLayered)
            {
                //wearing this equipped.
                useMeUI.SetActive(true);
            }
            else
            {
                //every other wearables that is not this equipped, are auto unequipped.
                useMeUI.SetActive(false);
            }
        }
        else
        {
            //wearable is already ON, 
            if (objLayered == thisItemLayered)
            {
                //default hair and skin stay equipped
                if (((part == CosmeticPart.Hair) && (thisItemBase.id == 0)) || ((part == CosmeticPart.Skin) && (thisItemBase.id == 0)))
                {

                }
                else if (objLayered != null)
                {
                    //unequip; turn off using image & add to localData
                    objLayered.UnEquipThis();
                }
            }
            else
            {
                useMeUI.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A locked slot starts a purchase and an unlocked one equips. Either way, a real item (id not
    /// -1) has its notification flag cleared and the notification view refreshed, while a
    /// placeholder slot leaves the notification alone.
    /// </summary>
    public void OnClick()
    {
        if (thisItemBase.locked == false)
        {
            //EQUIP THIS (if unlocked)
            EquipThis();
        }
        else
        {
            //BUY THIS (if locked)
            PurchaseThis();
        }

        if (thisItemBase.id != -1)
        {
            thisItemBase.hasNotification = false;
            notification.OnInteraction();
        }
    }

    /// <summary>
    /// Equips only when unlocked; a locked item only writes a log message.
    /// </summary>
    public void EquipThis()
    {
        if (thisItemBase.locked == false)
        {
            string equippedItem = string.Empty;

            if (thisItemLayered != null)
                equippedItem = thisItemLayered.name;

            thisItemLayered.EquipThis();
        }
        else
        {
            Debug.Log("Item locked. Cannot equip");
        }
    }

    /// <summary>
    /// Opens the confirm panel through the controller's event, then passes the list and the part to
    /// OnReadyPurchase subscribers. The null check covers an event with no subscribers.
    /// </summary>
    public void PurchaseThis()
    {
        if (thisItemBase.locked == true)
        {
            //enable confirm purchase panel
            CosmeticController.instance.onConfirmPuchaseEvent.Invoke();

            if (OnReadyPurchase != null)
            {
                OnReadyPurchase(thisItemList, part);
            }
        }
    }

    #region UI Setup & Check
    /// <summary>
    /// Locked shows the lock overlay and hides both the spawned item preview and the purchased
    /// marker; unlocked does the reverse.
    /// </summary>
    public void CheckLocked(bool locked)
    {
        if (locked == true)
        {
            lockedUI.SetActive(true);
            itemSpawnPoint.gameObject.SetActive(false);
            purchasedUI.SetActive(false);
        }
        else
        {
            lockedUI.SetActive(false);
            itemSpawnPoint.gameObject.SetActive(true);
            purchasedUI.SetActive(true);
        }
    }
    #endregion

    #region SetUp ONLY

    /// <summary>
    /// Invoked by Cosmetics controllers for New CosAcc Setup
    /// </summary> 
    /// <param name="array"> Reference array in current list</param>
    /// <param name="id"> Index if item</param>
    /// <param name="cosPart"> Body part accessory</param>
    public void AssignItemUILayered(AccesariesLayeredDB[] array, int id, CosmeticPart cosPart)
    {
        thisItemList = array;
        part = cosPart;

        // An id of -1 marks a placeholder. A new locked item with that id is created instead of
        // indexing the array, and no layers, notification or wearing check are set up.
        if (id != -1)
        {
            thisItemLayered = array[id];
            thisItemBase = thisItemLayered;

            //set notification reference
            notification.item = thisItemLayered;
            notification.UpdateStatus(); //update notification.

            // Each AccessoryUI draws the layer that matches its position in accUI, so accUI[0]
            // shows layer 0, accUI[1] shows layer 1, and so on. accUI must already be filled, for
            // example by SpawnItemUI.
            for (int i = 0; i < accUI.Length; i++)
            {
                accUI[i].SetWithLayer(array, id, i);
            }

            //setup checkw earing
            CheckWearing();
        }
        else
        {
            // The label below shows the id plus one, so id 4 reads "#5" and this placeholder reads
            // "#0".
            thisItemLayered = new AccesariesLayeredDB();
            thisItemLayered.id = id;
            thisItemLayered.locked = true;
            thisItemBase = thisItemLayered;

            CheckLocked(true);
        }

        //show id
        if (idText != null)
            idText.text = "#" + (thisItemBase.id + 1).ToString();
    }

    /// <summary>
    /// Clears the marker, then equips this item if its id matches the saved id for the slot's part.
    /// The Hair check stands outside the else-if chain, and Wrist and Ankle are compared against
    /// the left-side saved values.
    /// </summary>
    internal void CheckWearing()
    {
        // Binds thisItemBase again so the checks below read the current item.
        thisItemBase = thisItemLayered;
        GeneralGameController.CosmeticSetUp cosmeticsData = GeneralGameController.instance.cosmetics;

        useMeUI.SetActive(false);

        //set current equipped.
        if ((part == CosmeticPart.Hair) && (thisItemBase.id == cosmeticsData.HairStyle))
        {
            EquipThis();
        }
        if (part == CosmeticPart.Skin)
        {
            //check saved IDs
            if (thisItemBase.id == cosmeticsData.SkinColor)
            {
                EquipThis();
            }
        }
        else if (part == CosmeticPart.Butt)
        {
            //check saved IDs
            if (thisItemBase.id == cosmeticsData.Butt)
            {
                EquipThis();
            }
        }
        else if (part == CosmeticPart.Wrist)
        {
            if (thisItemBase.id == cosmeticsData.LeftWrist)
            {
                EquipThis();
            }
        }
        else if (part == CosmeticPart.Ankle)
        {
            if (thisItemBase.id == cosmeticsData.LeftAnkle)
            {
                EquipThis();
            }
        }
        else if (part == CosmeticPart.LeftShoulder)
        {
            if (thisItemBase.id == cosmeticsData.LeftShoulder)
            {
                EquipThis();
            }
        }
        else if (part == CosmeticPart.RightShoulder)
        {
            if (thisItemBase.id == cosmeticsData.RightShoulder)
            {
                EquipThis();
            }
        }
        else if (part == CosmeticPart.LeftThigh)
        {
            if (thisItemBase.id == cosmeticsData.LeftThigh)
            {
                EquipThis();
            }
        }
        else if (part == CosmeticPart.RightThigh)
        {
            if (thisItemBase.id == cosmeticsData.RightThigh)
            {
                EquipThis();
            }
        }

    }

    /// <summary>
    /// Instantiates the preview prefab under itemSpawnPoint and keeps the AccessoryUI components
    /// found in the new instance. That array decides how many layers AssignItemUILayered draws.
    /// </summary>
    public void SpawnItemUI(GameObject prefab)
    {
        accUI = Instantiate(prefab, itemSpawnPoint).GetComponentsInChildren<AccessoryUI>();
    }

    #endregion
}
