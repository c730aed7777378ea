/*
 * Holds one generic method that returns its argument unchanged.
 */
using UnityEngine;

public class DebugScript
{
    public T GenericMethod<T>(T param)
    {
        return param;
    }
}
