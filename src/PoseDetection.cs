using UnityEngine;

/// <summary>
/// A pose on a board: it is struck when each of the pose's dots has its own limb of the pose pinned
/// to it, and counts once until the board is enabled again.
/// </summary>
public class PoseDetection : MonoBehaviour
{
    public int poseID;
    public bool hasNotification;
    public Dot[] poseDots;
    /// <summary>
    /// The limb that must hold each of poseDots, as its index in the body's limbs.
    /// </summary>
    public int[] poseLimbs;

    public delegate void PoseTriggered(int id);
    public static event PoseTriggered OnPoseTriggered;

    bool triggered;

    void OnEnable()
    {
        LimbsControl.OnLockPin += LimbsControl_OnLockPin;
    }

    void OnDisable()
    {
        LimbsControl.OnLockPin -= LimbsControl_OnLockPin;
    }

    public void OnBoardEnabled()
    {
        triggered = false;
    }

    void LimbsControl_OnLockPin(FollowTarget limb, Dot dot)
    {
        if (triggered)
        {
            return;
        }

        BodyReferences body = GameController.instance.body;
        for (int i = 0; i < poseDots.Length; i++)
        {
            if (poseDots[i].pinnedLimb != body.limbs[poseLimbs[i]].followScripts)
            {
                return;
            }
        }

        triggered = true;

        // Listeners run before the pose goes into the dex, so they can still tell a new pose from
        // one found before.
        if (OnPoseTriggered != null)
        {
            OnPoseTriggered(poseID);
        }

        if (PoseTileManager.instance != null)
        {
            PoseTileManager.instance.UnlockPose(poseID);
        }

        GameController.instance.OnPlayerInPose.Invoke();
    }
}
