/*
 * Holds this object's Accessories layers as an array for other components.
 */
using UnityEngine;

public class LayeredAccessories : MonoBehaviour
{
    public Accessories[] layers;
}
