/*
 * One selectable skin or hair option. On enable it hides its highlight and collects the
 * AccessoryUI layers among its children. It then looks up its item by id in the database list for
 * its part, and asks each layer to draw that item at the layer's index. ChooseThis equips the item
 * only when the stored value for that part differs from id, then raises OnApperanceSelected and
 * saves the outfit.
 */
using UnityEngine;
using UnityEngine.Events;

public class SelectAppearanceSlots : MonoBehaviour
{
    [HideInInspector]
    public AccesariesLayeredDB item;
    public CustomisationDataBase db;
    public GameObject selected;
    public int id;
    public CosmeticPart part;

    public delegate void ApperanceSelected();
    public ApperanceSelected OnApperanceSelected;
    
    [HideInInspector]
    public AccessoryUI[] layers;

    void OnEnable()
    {
        selected.SetActive(false);
        
        layers = GetComponentsInChildren<AccessoryUI>();

        if (db != null)
        {
            if (part == CosmeticPart.Skin)
            {
                // id must index the list. With four skins, ids 0 to 3 are accepted, and any other
                // value only logs an error, so item is not assigned on this enable.
                if (id >= 0 && id < db.skinLists.list.Length)
                {
                    item = db.skinLists.list[id];
                    for (int i = 0; i < layers.Length; i++)
                    {
                        // Each layer receives the whole list, the item's id and its own position
                        // among the child layers.
                        layers[i].SetWithLayer(db.skinLists.list, item.id, i);
                    }
                }
                else
                {
                    Debug.LogError("SKIN id Out of range, please check " + id);
                }
            }
            else if (part == CosmeticPart.Hair)
            {
                if (id >= 0 && id < db.hairLists.list.Length)
                {
                    item = db.hairLists.list[id];
                    for (int i = 0; i < layers.Length; i++)
                    {
                        layers[i].SetWithLayer(db.hairLists.list, item.id, i);
                    }
                }
                else
                {
                    Debug.LogError("HAIR id Out of range, please check " + id);
                }
            }
            else
            {
                Debug.LogError("Please select hair or skin");
            }
        }
        else
        {
            Debug.LogError("Please attach database");
        }
    }

    public void ChooseThis()
    {
        // Picking the option that is already stored does nothing, so repeated clicks, or the
        // picker's start-up choice of the first slot, neither re-equip nor save again.
        if ((part == CosmeticPart.Skin && GeneralGameController.instance.cosmetics.SkinColor != id) ||
            (part == CosmeticPart.Hair && GeneralGameController.instance.cosmetics.HairStyle != id))
        {
            //Change to this
            item.EquipThis();
            if (OnApperanceSelected != null)
            {
                OnApperanceSelected();
            }
            GeneralGameController.instance.SaveOutfit();
        }
    }
}
