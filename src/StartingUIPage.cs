/*
 * Each frame, shows the pose dex alert when any pose in GeneralGameController has a notification,
 * and shows the shop alert until the first timed event is completed.
 */
using UnityEngine;

public class StartingUIPage : MonoBehaviour
{
    public TimedEventsManager  timedEventsManager  { get {return TimedEventsManager.instance;} }
    public PoseTileManager poseTileManager;
 
   public GameObject poseDexAlert;
 public GameObject shopAlert;
    private void Update() {
        // Exceptions in either block are silently ignored, so a failure in one source does not
        // stop the other alert from updating.
        try{
        poseDexAlert.SetActive(false);
        for (int i = 0; i < GeneralGameController.instance.poses.Length; i++)
        {
            if (GeneralGameController.instance.poses[i].hasNotification)
            {
                poseDexAlert.SetActive(true);
                break;
            }
        }
        }catch{

        }
        try{
        if (timedEventsManager.timedEvents.allEvents[0].completed)
        {
            shopAlert.SetActive(false);
        }
        else
        {
            shopAlert.SetActive(true);
        }
        }catch{

        }
    }
}
