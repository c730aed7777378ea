/*
 * Serializable pool entry holding a prefab, a count and whether the pool may grow; the constructor
 * raises counts below two to two.
 */
using UnityEngine;

[System.Serializable]
public class ObjectPoolItem
{
    public GameObject objectToPool;
    public int amountToPool;
    public bool shouldExpand = true;

    public ObjectPoolItem(GameObject prefab, int amount, bool expand = true)
    {
        objectToPool = prefab;
        amountToPool = Mathf.Max(amount, 2);
        shouldExpand = expand;
    }
}
