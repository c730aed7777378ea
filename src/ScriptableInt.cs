/*
 * An int stored as an asset; Add adds to value directly, while the base Spend always returns false
 * and CheckEnough always returns true, and all of them are virtual.
 */
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "ScriptableInt", menuName = "ScriptableInt")]
public class ScriptableInt : ScriptableObject
{
    public int value;

    public virtual void Init()
    {
    }

    public virtual bool Spend(int amount)
    {
        return false;
    }

    public virtual void Add(int amount)
    {
        value += amount;
    }

    public virtual bool CheckEnough(int amount)
    {
        return true;
    }
}
