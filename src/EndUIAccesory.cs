/*
 * Previews one cosmetic item on the end screen. SpawnAccesory replaces any earlier preview with a
 * new instance of the item's prefab, layers its AccessoryUI children, and shows the one header
 * that matches the item's body part. Update polls the item's worn state every frame and fires
 * isWearingEvent or notWearingEvent only when that state changes. Equip switches the state through
 * the item itself.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class EndUIAccesory : MonoBehaviour
{
    public Transform accesarySpawnPoint;
    public ItemWithPart thisItem;
    public GameObject BodyHeader;
    public GameObject HeadHeader;
    public GameObject WristHeader;
    public GameObject AnkleHeader;
    public GameObject TattooHeader;
    public GameObject SkinHeader;

    public GameObject newIcon;

    /// <summary>
    /// Worn state from the previous frame, compared against the current state to detect a change.
    /// </summary>
    [ReadOnly]
    public bool isWearing;
    public UnityEngine.Events.UnityEvent onEnabledEvent;
    public UnityEngine.Events.UnityEvent isWearingEvent;
    public UnityEngine.Events.UnityEvent notWearingEvent;

    private void OnEnable()
    {
        onEnabledEvent.Invoke();
    }

    // Update is called once per frame
    void Update()
    {

        // Does nothing until SpawnAccesory or the inspector assigns an item.
        if (thisItem != null)
            if (thisItem.item != null)
            {
                if (isWearing)
                {
                    if (!thisItem.item.isWearing())
                    {
                        notWearingEvent.Invoke();
                    }
                }
                else {
                    if (thisItem.item.isWearing())
                    {
                        isWearingEvent.Invoke();
                    }
                }

                // Stored after the comparison so the next frame detects only new changes.
                isWearing = thisItem.item.isWearing();
            }
        
    }
    public void DeletePreviousObjects() {
        if (accesarySpawnPoint != null)
        {
            // Destroy is deferred until later in the frame, so the child count and indices stay
            // stable during this forward loop.
            for (int i = 0; i < accesarySpawnPoint.childCount; i++)
            {
                Destroy(accesarySpawnPoint.GetChild(i).gameObject);
            }
        }
    }
    public void SpawnAccesory(ItemWithPart item)
    {
        DeletePreviousObjects();

        thisItem = item;

        if (accesarySpawnPoint != null)
        {
            GameObject accesaryGameObject = Instantiate(item.prefab, accesarySpawnPoint);
            AccessoryUI[] accessoryUIs = accesaryGameObject.GetComponentsInChildren<AccessoryUI>();
            for (int i = 0; i < accessoryUIs.Length; i++) {
                // Each AccessoryUI receives its own index within the spawned prefab.
                accessoryUIs[i].SetWithLayer(item.arrayLayered, item.item.id, i);
            }
        }

        // All headers are hidden first, so at most one is shown afterwards, and none for an
        // unknown part.
        SkinHeader.SetActive(false);
        HeadHeader.SetActive(false);
        BodyHeader.SetActive(false);
        WristHeader.SetActive(false);
        AnkleHeader.SetActive(false);
        TattooHeader.SetActive(false);

        if (item.part == CosmeticPart.Skin)
        {
            SkinHeader.SetActive(true);
        }
        else if (item.part == CosmeticPart.Hair)
        {
            HeadHeader.SetActive(true);
        }
        else if (item.part == CosmeticPart.Butt)
        {
            // Butt items use the body header and Hair items the head header.
            BodyHeader.SetActive(true);
        }
        else if (item.part == CosmeticPart.Wrist)
        {
            WristHeader.SetActive(true);
        }
        else if (item.part == CosmeticPart.Ankle)
        {
            AnkleHeader.SetActive(true);
        }
        else if (item.part == CosmeticPart.LeftShoulder)
        {
            // The four shoulder and thigh parts all share the tattoo header.
            TattooHeader.SetActive(true);
        }
        else if (item.part == CosmeticPart.RightShoulder)
        {
            TattooHeader.SetActive(true);
        }
        else if (item.part == CosmeticPart.LeftThigh)
        {
            TattooHeader.SetActive(true);
        }
        else if (item.part == CosmeticPart.RightThigh)
        {
            TattooHeader.SetActive(true);
        }
        else
        {
            Debug.Log("Unknown body part");
        }
    }
    public void ShowNewIcon(bool on) {
        if (newIcon != null)
        {
            if (on)
            {
                newIcon.SetActive(true);
            }
            else {
                newIcon.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Requires thisItem set with an item; Update reports the resulting state change on its next
    /// poll.
    /// </summary>
    public void Equip(bool wear) {

        if (wear)
        {
            thisItem.item.EquipThis();
        }
        else {
            thisItem.item.UnEquipThis();
        }
        
    }
}
