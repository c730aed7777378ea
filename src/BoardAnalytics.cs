/*
 * Reports entering and leaving a board to analytics, using the sibling DotsBoard's level ID and
 * this GameObject's name.
 */
using UnityEngine;

public class BoardAnalytics : MonoBehaviour
{
    public void BoardEntered()
    {
        AnalyticsTrigger analytics = AnalyticsTrigger.instance;
        DotsBoard board = GetComponent<DotsBoard>();
        // Logging is skipped when no analytics object exists.
        if (analytics != null)
        {
            analytics.EnterALevel(board.thisLevelID, gameObject.name);
        }
    }

    public void BoardExit()
    {
        AnalyticsTrigger analytics = AnalyticsTrigger.instance;
        DotsBoard board = GetComponent<DotsBoard>();
        if (analytics != null)
        {
            analytics.ExitALevel(board.thisLevelID, gameObject.name);
        }
    }
}
