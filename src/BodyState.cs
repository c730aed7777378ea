/*
 * Saves and restores the pose of a body. Slot 0 of trackObjs holds the body root's own position
 * and rotation. Slots 1 to 4 hold the world position and rotation of every child of the first four
 * limbs' parents. StorePosition resizes the slots through Init and then records the values.
 * ApplyPosition writes them back, clears velocities, reactivates the body and pins the stored limb
 * again.
 */
using System;
using UnityEngine;

// this is used to store the positions of the body when swtiching to cosmetic or any other scene
// but the joints dont move for some reason so we manually set joints to prevent reconstructing the whole body 
[Serializable]
public class BodyState
{
    public FollowTarget lastLimb;
    
    //body,hands,feet
    public Tran[] trackObjs = new Tran[5];

    /// <summary>
    /// The arrays are resized to the current child counts, and ApplyPosition walks the children by
    /// index, so each limb parent must keep the same children between storing and applying.
    /// </summary>
    public void Init(BodyReferences body)
    {
        trackObjs[0].target = body.transform;
        trackObjs[0].childPos = new Vector3[1];
        trackObjs[0].childRot = new Quaternion[1];
        for (int i = 1; i<trackObjs.Length;i++)
        {
            trackObjs[i].target = body.limbs[i-1].parent;
            trackObjs[i].childPos = new Vector3[trackObjs[i].target.childCount];
            trackObjs[i].childRot = new Quaternion[trackObjs[i].target.childCount];

        }

    }
    public void StorePosition(BodyReferences body)
    {
        Init(body);

        for (int i = 0; i<trackObjs.Length;i++)
        {
            if(i==0)
            {
                trackObjs[i].childPos[0] = trackObjs[i].target.position;
                trackObjs[i].childRot[0] = trackObjs[i].target.rotation;
            }
            else
            {
                for (int j = 0; j<trackObjs[i].target.childCount;j++)
                {
                    trackObjs[i].childPos[j] = trackObjs[i].target.GetChild(j).position;
                    trackObjs[i].childRot[j] = trackObjs[i].target.GetChild(j).rotation;
                }
            }
        }
    }

    public void ApplyPosition(BodyReferences body)
    {
        // Inactive children are included, so every rigidbody's velocity is cleared before the pose
        // is written.
        Rigidbody2D[] rigidbodies = body.GetComponentsInChildren<Rigidbody2D>(true);
        for(int i = 0;i<rigidbodies.Length;i++)
        {
            rigidbodies[i].velocity = Vector2.zero;
        }
        for (int i = 0; i < trackObjs.Length; i++)
        {
            if (i == 0)
            {
                trackObjs[i].target.position= trackObjs[i].childPos[0];
                trackObjs[i].target.rotation = trackObjs[i].childRot[0];
            }
            else
            {
                for (int j = 0; j < trackObjs[i].target.childCount; j++)
                {
                    trackObjs[i].target.GetChild(j).transform.position = trackObjs[i].childPos[j];
                    trackObjs[i].target.GetChild(j).transform.rotation = trackObjs[i].childRot[j];
                }
            }
        }
        // The body is activated only after the pose has been written, and then the stored limb
        // becomes the pinned one.
        body.gameObject.SetActive(true);
        body.limbControl.limb =lastLimb;
        body.limbControl.PinDown();
    }
}
/// <summary>
/// One tracked transform: the target and the saved world positions and rotations of its children,
/// or of the target itself in slot 0.
/// </summary>
[Serializable]
public class Tran
{
    public Transform target;
    public Vector3[] childPos;
    public Quaternion[] childRot;
}
