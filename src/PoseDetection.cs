using UnityEngine;

/// <summary>
/// A pose on a board: it is struck when every one of the pose's dots has a limb pinned to it, and
/// counts once until the board is enabled again.
/// </summary>
public class PoseDetection : MonoBehaviour
{
    public int poseID;
    public bool hasNotification;
    public Dot[] poseDots;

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

        for (int i = 0; i < poseDots.Length; i++)
        {
            if (poseDots[i].pinnedLimb == null)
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
