using UnityEngine;

/// <summary>
/// Reports level entry and exit using the level ID from the DotsBoard on the same object and the
/// object's own name.
/// </summary>
public class BoardAnalytics : MonoBehaviour
{
    public void BoardEntered()
    {
        AnalyticsTrigger trig = AnalyticsTrigger.instance;
        DotsBoard def = GetComponent<DotsBoard>();
        // Analytics are skipped silently when no AnalyticsTrigger exists. The DotsBoard is still
        // required, since a missing one throws inside this branch.
        if (trig != null)
        {
            trig.EnterALevel(def.thisLevelID, gameObject.name);
        }
    }

    public void BoardExit()
    {
        AnalyticsTrigger trig = AnalyticsTrigger.instance;
        DotsBoard def = GetComponent<DotsBoard>();
        if (trig != null)
        {
            trig.ExitALevel(def.thisLevelID, gameObject.name);
        }
    }
}
