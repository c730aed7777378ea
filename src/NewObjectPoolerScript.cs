using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// A pool counts an object as free whenever it is inactive in the hierarchy. Callers return an
/// object by deactivating it.
/// </summary>
public class NewObjectPoolerScript : MonoBehaviour
{
    public int id; //Used to identify the different object pools in the complete scene.
    public GameObject
        pooledObject; //What we are pooling > ex Coin, Diamond, Trap, enemy, player, item, etc.

    List<GameObject> pooledObjects; //List of objects to be pooled.
    public int
        pooledAmount = 20; //How many objects to pool? You can change this amount from the editor.
    public bool willGrow = true; //If more object are required willit grow?

    void Start()
    {

        // The pool is filled in Start; GetPooledObject called before Start hits a null list.
        pooledObjects = new List<GameObject>();

        for (int i = 0; i < pooledAmount; i++)
        {
            //Create an instance/clone of the game object
            GameObject go = Instantiate(pooledObject);

           
            go.SetActive(false); //Deactivate it when created!
            go.transform.parent = transform; //Parent is the pool!


            pooledObjects.Add(
                go); //Add it to the pool/list so we can keep track of it.
        }
    }

    //Called when an object is getting requested!
    public GameObject
        GetPooledObject
    ()
    {
        //check if any of the objects in the pool is INACTIVE!
        for (int i = 0; i < pooledObjects.Count; i++)
        {
            if (!pooledObjects[i].activeInHierarchy)
            {
                return pooledObjects[i];
            }
        }

        //Adds a new object if the pool is not big enough
        if (willGrow)
        {
            // Grown objects are not deactivated, so they come back in the prefab's active state.
            GameObject go = Instantiate(pooledObject);
            go.transform.parent = transform;
            pooledObjects.Add(go);
            return go;
        }

        // Full and not allowed to grow: callers must handle null.
        return null;
    }
}
