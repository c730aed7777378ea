/*
 * Passes the turn along an ordered list of tutorial triggers, with one trigger active at a time.
 */
using UnityEngine;

/// <summary>
/// Tracks tutorial to be followed
/// </summary>
public class TutorialTracker : MonoBehaviour
{
    public TutorialTriggers[] orderOfTrigger;

    public int currentStep;

    void Start()
    {
        // Links every trigger back to this tracker; orderOfTrigger needs at least one entry.
        for (int i = 0; i < orderOfTrigger.Length; i++)
        {
            orderOfTrigger[i].myTracker = this;
            orderOfTrigger[i].myTurn = false;
        }

        orderOfTrigger[0].myTurn = true;
    }

    public void GotoNextStep()
    {
        // At the last step nothing changes: with 3 triggers and currentStep 2, the test 3 < 3
        // fails.
        if (currentStep + 1 < orderOfTrigger.Length)
        {
            orderOfTrigger[currentStep].myTurn = false;
            orderOfTrigger[currentStep + 1].myTurn = true;
            currentStep++;
        }
    }

}
