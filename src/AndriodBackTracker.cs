/*
 * Sends the Android back key (Escape) to the tracker that was turned on most recently. Each
 * enabled tracker listens to two static events and keeps its own ordered list of trackers that
 * have switched on, so the last entry is the top one. Only a tracker that is on and is that last
 * entry runs its button and back event. Turning off broadcasts the off event, which removes the
 * tracker from every list and marks the frame so the tracker beneath does not handle the same
 * press.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using Sirenix.OdinInspector;

public class AndriodBackTracker : MonoBehaviour
{
    public delegate void Tracker(AndriodBackTracker tracker);

    public Button targetButton;
    [HideInInspector]
    public bool isOn;
    public UnityEvent backEvent;
    public bool trackOnEnabled = true;
    public bool untrackOnDisable = true;

    [ReadOnly]
    public List<AndriodBackTracker> backTrackers = new List<AndriodBackTracker>();

    public static event Tracker OnBackTrackerIsOn;
    public static event Tracker OnBackTrackerIsOff;
    // The frame in which a tracker in this one's list went off; that frame's back press was its.
    int uncoveredFrame = -1;

    private void OnEnable()
    {
        // The list is rebuilt from scratch, so trackers that turned on earlier are not included;
        // only this one and those that switch on later are.
        backTrackers.Clear();
        if (isOn)
            backTrackers.Add(this);
        // Events are not allows in backTrackers prefab because it can not be destroyed on its death.
        OnBackTrackerIsOn += AndriodBackTracker_OnBackTrackerIsOn;
        // Subscribing before EnableThis lets this tracker's own on event add it to its own list.
        OnBackTrackerIsOff += AndriodBackTracker_OnBackTrackerIsOff;

        if (trackOnEnabled)
            EnableThis();
    }

    private void OnDisable()
    {
        OnBackTrackerIsOn -= AndriodBackTracker_OnBackTrackerIsOn;
        OnBackTrackerIsOff -= AndriodBackTracker_OnBackTrackerIsOff;

        if (untrackOnDisable)
            DisableThis();
    }


    private void AndriodBackTracker_OnBackTrackerIsOff(AndriodBackTracker tracker)
    {
        backTrackers.Remove(tracker);
        uncoveredFrame = Time.frameCount;
    }

    private void AndriodBackTracker_OnBackTrackerIsOn(AndriodBackTracker tracker)
    {
        backTrackers.Add(tracker);
    }

    void Update()
    {
        // Any tracker that saw another go off in this frame skips the key, so one press closes
        // only one layer; the last list entry is the most recently added tracker.
        if (Input.GetKeyDown(KeyCode.Escape) && uncoveredFrame != Time.frameCount)
            if (isOn == true)
                if (backTrackers[backTrackers.Count - 1] == this)
                {
                    BackFunction();
                }

    }

    void EnableThis()
    {
        if(!isOn)
        {
            isOn = true;
            if (OnBackTrackerIsOn != null)
                OnBackTrackerIsOn(this);
        }

    }

    void DisableThis()
    {
        if (isOn)
        {
            // The event is raised while isOn is still true, and every listener, this one included,
            // drops the tracker from its list and records the frame.
            if (OnBackTrackerIsOff != null)
                OnBackTrackerIsOff(this);
            isOn = false;
        }
    }

    // Disable this tracker if something is tapped
    void BackFunction()
    {
        // isOn is cleared first so that a later DisableThis does not raise the off event a second
        // time.
        isOn = false;
        if (targetButton != null)
        targetButton.onClick.Invoke();
        backEvent.Invoke();

        // Make sure this is disabled 
        if (OnBackTrackerIsOff != null)
            OnBackTrackerIsOff(this);
    }

    public void QuitGame()
    {
        Application.Quit();
    }
}
