/*
 * Asset listing one cosmetic part's items, with queries over their locked state, prices and
 * notifications. OnValidate renumbers each item by its array index, names it from its first
 * layer's images, and points it back at this list and part, so item ids match list indices.
 * FetchRandomUnlockedID picks among unlocked items. UsePartPrice copies partPrice onto every item
 * when enabled.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName="DB_Objects",menuName ="DB_Objects")]
public class DB_Objects : ScriptableObject
{
    public AccesariesLayeredDB[] list;
    public GameObject prefab;
    public CosmeticPart part;
    public bool usePartPrice=true;
    public int partPrice=1000;
    /// <summary>
    /// True when any item has a notification; an empty list gives false.
    /// </summary>
    [HideInInspector]
    public bool hasNotification
    {
        get
        {
            for (int a=0;a<list.Length;a++)
            {
                if (list[a].hasNotification)
                    return true;
            }
            return false;
        }
    }
    
    public void OnValidate()
    {
        ResetID();
        for (int a=0;a<list.Length;a++)
        {
            list[a].list=list;
        }
    }

    public bool IsAllUnlocked()
    {
        for (int a=0;a<list.Length;a++)
        {
            if (list[a].locked)
                return false;
        }
        return true;
    }

    public int unlockedCount()
    {
        int count=0;
        for (int a=0;a<list.Length;a++)
        {
            if (!list[a].locked)
                count+=1;
        }
        return count;
    }

    public bool canUnlockSomething()
    {
        if (GeneralGameController.instance!=null)
        {
            for (int a=0;a<list.Length;a++)
            {
                // Without GeneralGameController this returns false even if items are locked and
                // affordable.
                if (list[a].locked && GeneralGameController.instance.bank.CheckEnough(list[a].price))
                    return true;
            }
        }
        return false;
    }

    public void ResetID()
    {
        for (int a=0;a<list.Length;a++)
        {
            list[a].id=a;
            ChangeName(list[a]);
            list[a].cosmeticPart=part;
        }
    }

    internal void ChangeName(AccesariesLayeredDB objLayered)
    {
        if (objLayered!=null)
        {
            string baseName=string.Empty;
            string patternName=string.Empty;
            if (objLayered.layers.Length>0)
            {
                if (objLayered.layers[0].baseImage!=null)
                    baseName=objLayered.layers[0].baseImage.name;
                if (objLayered.layers[0].patternImage!=null)
                    patternName=objLayered.layers[0].patternImage.name;

                // If base and pattern names match, the pattern is dropped, leaving a trailing
                // space, e.g. "Red "; with no layers the name is a single space.
                if (baseName==patternName)
                    patternName=string.Empty;
            }
            
            objLayered.name=baseName + " " +patternName;
        }
    }

    public int FetchRandomUnlockedID()
    {
        List<AccesariesLayeredDB> unlocked=new List<AccesariesLayeredDB>();
        for (int a=0;a<list.Length;a++)
        {
            if (list[a].locked==false)
                unlocked.Add(list[a]);
        }
        // The integer Range excludes the upper bound, giving 0..Count-1. With no unlocked items it
        // yields 0, the guard below fails, and -1 is returned.
        int randomIndex=Random.Range(0,unlocked.Count);
        AccesariesLayeredDB picked=null;
        if (randomIndex<unlocked.Count && unlocked.Count!=0)
        {
            picked=unlocked[randomIndex];
        }
        
        unlocked.Clear();
        if (picked!=null)
            return picked.id;

        return -1;
    }

    public void UsePartPrice()
    {
        if (usePartPrice)
        {
            for (int a=0;a<list.Length;a++)
            {
                list[a].price=partPrice;
            }
        }
    }
}
