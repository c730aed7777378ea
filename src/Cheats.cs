using UnityEngine;

/// <summary>
/// Debug switches. With pin anywhere on, a released limb pins even where there is no dot.
/// </summary>
public class Cheats : MonoBehaviour
{
    public static Cheats instance;

    public bool Cheat_pinAnyWhere;

    void Awake()
    {
        instance = this;
    }

    public void UISetPinAnywhere(bool value)
    {
        Cheat_pinAnyWhere = value;
    }
}
