/*
 * Extends ScrollLockCustom and keeps prefab references for slots and items. Its AddChildToList
 * override only calls the base implementation.
 */
using System.Collections.Generic;
using UnityEngine;

public class UI_CosmeticPanel : ScrollLockCustom
{
    public GameObject slotPrefab;
    public GameObject itemPrefab;
    List<GameObject> lockedList = new List<GameObject>();
    List<GameObject> unlockedList = new List<GameObject>();
   


    public override void AddChildToList()
    {
        base.AddChildToList();


    }
}
