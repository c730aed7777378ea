using UnityEngine;

/// <summary>
/// Asset listing all products. Create it from the NoodleAssets menu.
/// </summary>
[CreateAssetMenu(menuName = "NoodleAssets/NoodleProductsData")]
public class NoodleProductsData : ScriptableObject
{
    public NoodleProduct[]  products;                   // an array of products in a local scriptable object
}
