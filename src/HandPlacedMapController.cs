/*
 * Gathers every Dot among this object's children and calls Init on each, from an inspector button.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class HandPlacedMapController : MonoBehaviour
{
    Dot[] dots;

    [Button(ButtonSizes.Small), PropertyTooltip("Clear Dots")]
    public void UpdateShowDotColourAndTime()
    {
        dots = GetComponentsInChildren<Dot>();

        for (int i = 0; i < dots.Length; i++)
        {
            dots[i].Init();
        }
    }
}
