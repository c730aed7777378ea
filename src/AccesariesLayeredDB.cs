/*
 * An ArrayBase item carrying an array of AccesarySet layers, one by default.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

[Serializable]
public class AccesariesLayeredDB : ArrayBase
{
    [FoldoutGroup(title: "$Label")]
    public AccesarySet[] layers = new AccesarySet[1];

}
