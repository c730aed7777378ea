/*
 * Fires the tutorial trigger when every listed dot has a pinned limb, including when the list is
 * empty.
 */
using UnityEngine;

public class CheckDotsPinned : MonoBehaviour
{
    public Dot[] dotsToCheck;

    public TutorialTriggers myTrigger;

    public void CheckPinnedDots()
    {
        bool dotsPinned = true;

        foreach (var d in dotsToCheck)
        {
            if (d.pinnedLimb == null)
            {
                dotsPinned = false;
                // One unpinned dot decides the result.
                break;
            }
        }

        if (dotsPinned)
        {
            myTrigger.TriggerThis();
        }
    }

}
