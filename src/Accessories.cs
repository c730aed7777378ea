using UnityEngine;
using UnityEngine.UI;

public class Accessories : MonoBehaviour
{
    public SpriteRenderer baseImage;
    public SpriteRenderer maskImage;
    public SpriteMask spriteMask;

    [HideInInspector] public int thisLayer;
    public int index;
    [HideInInspector] public AccesariesLayeredDB[] cosArrayLayered;

    /// <summary>
    /// Set layered accessories parts.
    /// </summary>
    /// <param name="array"></param>
    /// <param name="id"> id of the Accessories</param>
    /// <param name="layer"> layer of the arccesory</param>
    public void SetWithLayers(AccesariesLayeredDB[] array, int id, int layer)
    {
        cosArrayLayered = array;
        index = id;
        thisLayer = layer;
        //vars
        Color col = new Color(0, 0, 0);
        col.a = 0f;

        maskImage.color = col;
        baseImage.color = col;

        // Layers beyond the item's layer count keep the transparent colour and are not hidden.
        if (layer < array[id].layers.Length)
        {
            //Create item base images
            if ((array[id].layers[layer].baseImage != null) || (array[id].layers[layer].patternImage != null))
            {
                //SpriteRenderer
                baseImage.sprite = array[id].layers[layer].baseImage;
                maskImage.sprite = array[id].layers[layer].patternImage;

                maskImage.color = array[id].layers[layer].patternColor;
                baseImage.color = array[id].layers[layer].baseColor;

                spriteMask.sprite = array[id].layers[layer].baseImage;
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
}
