/*
 * On Start, looks up the four limb objects by name and drops a pinned dot at the last child of
 * each limb whose flag is on.
 */
using UnityEngine;

/// <summary>
/// Spawns nodes underneath hands and feet on scene start to get the player used to control.
/// </summary>
public class SpawnStartNodes : MonoBehaviour
{
    public GameObject m_dotPrefab;
    /// <summary>
    /// Shared between Start and SpawnDot: Start sets it to the current limb before each SpawnDot
    /// call.
    /// </summary>
    private Transform target;

    public bool spawnUnderLeftHand = true;
    public bool spawnUnderRightHand = true;
    public bool spawnUnderLeftFoot = true;
    public bool spawnUnderRightFoot = true;

    private void Start()
    {
        // Each limb is looked up even when its flag is off, so all four named objects must exist
        // in the scene.
        for (int i = 0; i < 4; i++)
        {
            if (i == 0)
            {
                target = GameObject.Find("ArmLeft").transform;
                if (spawnUnderLeftHand)
                    SpawnDot();
            }
            else if (i == 1)
            {
                target = GameObject.Find("ArmRight").transform;
                if (spawnUnderRightHand)
                    SpawnDot();
            }
            else if (i == 2)
            {
                target = GameObject.Find("LegRight").transform;
                if (spawnUnderRightFoot)
                    SpawnDot();
            }
            else if (i == 3)
            {
                target = GameObject.Find("LegLeft").transform;
                if (spawnUnderLeftFoot)
                    SpawnDot();
            }
        }

    }

    private void SpawnDot()
    {
        // The limb's last child is the spawn point. A prefab without a Dot component is still
        // instantiated, and only the log reports it.
        Vector3 spawnPos = target.GetChild(target.childCount - 1).position;
        GameObject newDot = Instantiate(m_dotPrefab, spawnPos, Quaternion.identity);
        Dot spawnPin = newDot.GetComponent<Dot>();
        if (spawnPin != null)
        {
            spawnPin.Pinned(null);
        }
        else
        {
            Debug.Log("You\'re not referencing the dot prefab!");
        }
    }
}
