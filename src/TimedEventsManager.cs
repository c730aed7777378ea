using Sirenix.OdinInspector;
using System;
using System.IO;
using UnityEngine;

public class TimedEventsManager : MonoBehaviour
{
    public delegate void WithTimedEvent(TimedEvent t);
    /// <summary>
    /// Raised from CheckTimedRefresh; listeners see the event before a repeating one gets its new
    /// start time.
    /// </summary>
    public static event WithTimedEvent OnTimedEventComplete;

    public static TimedEventsManager instance;

    [Title("Configuration")]
    [InfoBox("Time between each completion check of events, in * Seconds *", InfoMessageType.Info)]
    public float eventCheckInterval = 2;

    [Space]
    [InfoBox("All timed events active within the game", InfoMessageType.Info)]
    public TimedEventsSave timedEvents = new TimedEventsSave();

    [ReadOnly]
    public string fileName = "TimeEvents";

    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this);
        }
        else
        {
            Destroy(gameObject);
        }

        LoadTimedEvents();
        // Called by name, so renaming CheckTimedRefresh breaks it. The first check runs at once,
        // and the interval is read only here.
        InvokeRepeating("CheckTimedRefresh", 0f, eventCheckInterval);
    }

    public void OnApplicationQuit()
    {
        // Besides first launch, times are written only here, so changes since load are lost if
        // quit never fires.
        SaveTimedEvents();
    }

    void LoadTimedEvents()
    {
        string filePath = Path.Combine(Application.persistentDataPath, fileName);

        //If the save file exists take info from json
        if (File.Exists(filePath))
        {
            string contents = File.ReadAllText(filePath);

            // The whole list is replaced by the file's, so Inspector changes made after the first
            // save are not loaded.
            timedEvents = JsonUtility.FromJson<TimedEventsSave>(contents);
        }
        //If not, create from the defaults in the Inspector
        else
        {
            // Stamps every default event with the current time before saving, so countdowns begin
            // on first launch.
            ResetTimedEvents();
            SaveTimedEvents();
        }
    }

    [Button]
    void SaveTimedEvents()
    {
        string json = JsonUtility.ToJson(timedEvents);

        string filePath = Path.Combine(Application.persistentDataPath, fileName);
        File.WriteAllText(filePath, json);
    }

    //Loops through all events and fires the completion event for those that are due
    //Called repeatedly with a customizable amount of time between loops
    public void CheckTimedRefresh()
    {
        for (int i = 0; i < timedEvents.allEvents.Count; i ++)
        {
            DateTime eventStartDate = UnixTimeStampToDateTime(timedEvents.allEvents[i].eventStartUnix);

            //Add on the days, hours and minutes of the event to the start unix into a DateTIme
            eventStartDate = eventStartDate.AddDays(timedEvents.allEvents[i].days);
            eventStartDate = eventStartDate.AddHours(timedEvents.allEvents[i].hours);
            eventStartDate = eventStartDate.AddMinutes(timedEvents.allEvents[i].minutes);

            //If now has passed the end of the event
            if (System.DateTime.UtcNow > eventStartDate)
            {
                //Call the reset event so all items/objects complete
                if (!timedEvents.allEvents[i].completed && OnTimedEventComplete != null)
                    OnTimedEventComplete(timedEvents.allEvents[i]);
                timedEvents.allEvents[i].completed = true;

                //If the timed event is repeating, reset the start time
                if (timedEvents.allEvents[i].repeating)
                {
                    // Restarts from now, not from the due time, so any lateness is not carried
                    // into the next cycle.
                    timedEvents.allEvents[i].eventStartUnix = (int) System.DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
                    timedEvents.allEvents[i].completed = false;
                }
            }
        }
    }

    DateTime UnixTimeStampToDateTime(int unixTimeStamp)
    {
        // Unix timestamp is seconds past epoch
        DateTime dateTime = new DateTime(1970, 1, 1, 0, 0, 0, 0, System.DateTimeKind.Utc);
        dateTime = dateTime.AddSeconds(unixTimeStamp);
        return dateTime;
    }

    [Button]
    void ResetTimedEvents()
    {
        for (int i = 0; i < timedEvents.allEvents.Count; i++)
        {
            timedEvents.allEvents[i].eventStartUnix = (int)System.DateTime.UtcNow.Subtract(new DateTime(1970, 1, 1)).TotalSeconds;
        }
    }

}
