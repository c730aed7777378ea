/*
 * Colors UI images with the saved skin color and sets each hair layer from the saved hair style,
 * by default whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class CharacterUI : MonoBehaviour
{
    public Image[] skinColorThings;
    public AccessoryUI[] hairLayers;

    public bool updateUserHeadOnEnable = true;

    private void OnEnable()
    {
        if (updateUserHeadOnEnable)
        {
            SetCosmetic(SaveLoadHandler.cosmeticData);
        }
    }

    public void SetCosmetic(CosmeticSaveData savedData)
    {
        // With no saved data the UI is left as it is. The skin id must index the skin list, and
        // hair layer i takes layer i of the chosen style.
        if (savedData != null)
        {
            CustomisationDataBase database = GeneralGameController.instance.cosDB;
            for (int i = 0; i < skinColorThings.Length; i++)
            {
                skinColorThings[i].color = database.skinLists.list[savedData.cosmeticSetUp.SkinColor].layers[0].baseColor;
            }

            for (int i = 0; i < hairLayers.Length; i++)
            {
                hairLayers[i].SetWithLayer(database.hairLists.list, savedData.cosmeticSetUp.HairStyle, i);
            }
        }
    }
}
