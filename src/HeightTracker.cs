using UnityEngine;

/// <summary>
/// Records end-of-game height from the player body's vertical position.
/// </summary>
public class HeightTracker : MonoBehaviour {

    /// <summary>
    /// This lets us track the player's position once per so many number of units. Unworking!
    /// </summary>
    public float unitsUntilNextAnalyticSend;
    public float nextHeight;

    /// <summary>
    /// Track Body refreshes the next height checkpoint
    /// </summary>
    public void TrackBody()
    {
        //Just grab the y value, we don't care about x
        nextHeight = GameController.instance.body.transform.position.y + unitsUntilNextAnalyticSend;
    }

    // Update is called once per frame
    void Update()
    {             
    }

    public void EndGameHeightCheck()
    {
        // Moves the next checkpoint to the current height plus the step before reporting.
        TrackBody();
        AnalyticsTrigger trig = AnalyticsTrigger.instance;

        if (trig != null)
        {
            // The cast truncates toward zero, so 29.9 falls in the "15-30" band.
            trig.EndGameResults((int)GameController.instance.body.transform.position.y);
        }
    }
}
