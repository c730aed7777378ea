/*
 * Serializable records that pair a cosmetic part with an id; ItemWithPart adds a prefab, layered
 * arrays and a discount.
 */
using System;
using UnityEngine;

[Serializable]
public class ItemWithPart
{
    public ArrayBase item;
    public CosmeticPart part;
    public GameObject prefab;
    public AccesariesLayeredDB[] arrayLayered;
    public int id;
    public float discount;
}


[Serializable]
public class IDWithPart
{
    public CosmeticPart part;
    public int id;
}
