/*
 * A tutorial step that fires its event only when it is the current step and the matching limb is
 * pinned to its dot. After firing, it tells the tracker to advance.
 */
using UnityEngine;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class TutorialTriggers : MonoBehaviour
{
    [HideInInspector] public TutorialTracker myTracker;
    public Dot myDot;
    public bool triggerOnce;

    [Header("ONE OF THESE MUST BE TICKED")]
    public bool leftArm;
    public bool rightArm;
    public bool leftLeg;
    public bool rightLeg;
    public bool other;

    public UnityEvent OnTriggered;
    bool allowTrigger = true;

    public bool myTurn;

    [Button(ButtonSizes.Small)]
    public void TriggerThis()
    {
        if (allowTrigger && myTurn)
        {
            bool limbMatches = false;

            // When other is set, the trigger is accepted without checking the dot. Otherwise myDot
            // must hold a pinned limb, and the name of that limb's parent decides which flag must
            // be set.
            if (myDot == null && other == true)
                limbMatches = true;
            else if (other == true)
                limbMatches = true;
            else
            {
                //find the limb in the Dot
                FollowTarget pinnedLimb = myDot.pinnedLimb;
                switch (pinnedLimb.transform.parent.name)
                {
                    case "ArmLeft":
                        limbMatches = leftArm;
                        break;
                    case "ArmRight":
                        limbMatches = rightArm;
                        break;
                    case "LegLeft":
                        limbMatches = leftLeg;
                        break;
                    case "LegRight":
                        limbMatches = rightLeg;
                        break;
                    default:
                        limbMatches = false;
                        break;
                }
            }

            if (limbMatches)
            {
                // allowTrigger is cleared before the event is invoked, so a trigger marked
                // triggerOnce cannot fire again, even if a listener calls TriggerThis.
                if (triggerOnce)
                    allowTrigger = false;

                OnTriggered.Invoke();

                //go to next step
                if (myTracker != null)
                    myTracker.GotoNextStep();
            }
        }
    }
}
