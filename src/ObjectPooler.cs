/*
 * Builds one pool of inactive instances per itemsToPool entry in Awake, each parented under this
 * object, and hands them out by that entry's index through SharedInstance. An instance counts as
 * free while it is inactive in the hierarchy, so GetPooledObject returns the same one again until
 * the caller activates it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One pool per ObjectPoolItem, asked for by the item's index. Like NewObjectPoolerScript, an
/// object is free whenever it is inactive in the hierarchy.
/// </summary>
public class ObjectPooler : MonoBehaviour
{
    public static ObjectPooler SharedInstance;

    public List<ObjectPoolItem> itemsToPool;

    List<List<GameObject>> pooledObjects;

    void Awake()
    {
        SharedInstance = this;

        pooledObjects = new List<List<GameObject>>();
        for (int i = 0; i < itemsToPool.Count; i++)
        {
            List<GameObject> pool = new List<GameObject>();
            for (int j = 0; j < itemsToPool[i].amountToPool; j++)
            {
                pool.Add(CreateObject(itemsToPool[i]));
            }
            pooledObjects.Add(pool);
        }
    }

    public GameObject GetPooledObject(int index)
    {
        // An index outside itemsToPool throws, and before Awake has run pooledObjects is still
        // null.
        List<GameObject> pool = pooledObjects[index];
        for (int i = 0; i < pool.Count; i++)
        {
            if (!pool[i].activeInHierarchy)
            {
                return pool[i];
            }
        }

        if (itemsToPool[index].shouldExpand)
        {
            GameObject go = CreateObject(itemsToPool[index]);
            pool.Add(go);
            return go;
        }

        return null;
    }

    GameObject CreateObject(ObjectPoolItem item)
    {
        GameObject go = Instantiate(item.objectToPool);
        go.SetActive(false);
        go.transform.parent = transform;
        return go;
    }
}
