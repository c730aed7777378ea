/*
 * Paints one layer of an item into a pair of UI Images, base and pattern, taking sprites and
 * colours from the item array at the given index and layer index. AccessorySlotUI calls it once
 * for each layer.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccessoryUI : MonoBehaviour {

    public Image baseImage;
    public Image maskImage;

    public int thisLayer;
    public int index;
    [HideInInspector] public AccesariesLayeredDB[] cosArrayLayered;
    #region setup

    /// <summary>
    /// For any array other than the skin list, both images start as transparent black. Only a layer
    /// that exists and has at least one sprite gets its sprites and colours, and an Image whose
    /// sprite is null is disabled. The skin list keeps its existing sprites and is only recoloured.
    /// A layer index beyond the item's layers leaves non-skin images transparent and skin images
    /// unchanged.
    /// </summary>
    public void SetWithLayer(AccesariesLayeredDB[] array, int id, int layer)
    {
        cosArrayLayered = array;
        index = id;
        thisLayer = layer;

        //no need to show skinbase and shadow
        if (array != GeneralGameController.instance.cosDB.skinLists.list)
        {
            //vars
            Color col = new Color(0, 0, 0);
            col.a = 0f;

            maskImage.color = col;
            baseImage.color = col;

            if (layer < array[id].layers.Length)
            {
                //Create item base images
                if ((array[id].layers[layer].baseImage != null) || (array[id].layers[layer].patternImage != null))
                {
                    baseImage.gameObject.SetActive(true);
                    maskImage.gameObject.SetActive(true);

                    //Image
                    baseImage.sprite = array[id].layers[layer].baseImage;
                    maskImage.sprite = array[id].layers[layer].patternImage;

                    maskImage.color = array[id].layers[layer].patternColor;
                    baseImage.color = array[id].layers[layer].baseColor;
                }

                //if either of the image are null
                if (array[id].layers[layer].baseImage == null)
                {
                    baseImage.enabled = false;
                }

                if (array[id].layers[layer].patternImage == null)
                {
                    maskImage.enabled = false;
                }
            }
        }
        else
        {
            if (layer < array[id].layers.Length)
            {
                maskImage.color = array[id].layers[layer].patternColor;
                baseImage.color = array[id].layers[layer].baseColor;
            }
        }
    }
    #endregion

}
