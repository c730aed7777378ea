/*
 * Drives the skin and hair picker. When enabled it waits for the end of the frame, then picks the
 * first slot in each list. Every frame after that, it switches on only the highlight of the slot
 * whose item id matches the current cosmetics value. It also pushes the saved cosmetic data to the
 * character preview, or logs an error if no preview is attached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SelectAppearance : MonoBehaviour
{
    public CharacterUI characterUI;
    public SelectAppearanceSlots[] skinSlots;
    public SelectAppearanceSlots[] hairSlots;

    void OnEnable()
    {
        StartCoroutine(DelayEnable());
    }
    
    IEnumerator DelayEnable()
    {
        // The wait gives each slot's own OnEnable a chance to run first, since that is where a
        // slot fills in the item that ChooseThis equips.
        yield return new WaitForEndOfFrame();
        //StartingCondition - pick first item in list
        if (skinSlots.Length > 0)
        {
            skinSlots[0].ChooseThis();
        }
        if (hairSlots.Length > 0)
        {
            hairSlots[0].ChooseThis();
        }
    }

    private void Update()
    {
        UpdateUI();
    }

    private void UpdateUI()
    {
        // Highlights are recomputed from the stored cosmetics every frame, so a change made
        // anywhere shows up here on the next frame.
        for (int i = 0; i < skinSlots.Length; i++)
        {
            if (GeneralGameController.instance.cosmetics.SkinColor == skinSlots[i].item.id)
            {
                skinSlots[i].selected.SetActive(true);
            }
            else
            {
                skinSlots[i].selected.SetActive(false);
            }
        }
        
        for (int i = 0; i < hairSlots.Length; i++)
        {
            if (GeneralGameController.instance.cosmetics.HairStyle == hairSlots[i].item.id)
            {
                hairSlots[i].selected.SetActive(true);
            }
            else
            {
                hairSlots[i].selected.SetActive(false);
            }
        }

        if (characterUI != null)
        {
            characterUI.SetCosmetic(SaveLoadHandler.cosmeticData);
        }
        else
        {
            Debug.LogError("characterUI missing");
        }
    }


}
