/*
 * An asset that snapshots a pose from the open scene. An editor button finds the body and the four
 * limb objects by name and records their world positions and rotations into the targets array.
 */
using UnityEngine;
using System.Collections.Generic;
using Sirenix.OdinInspector;

[CreateAssetMenu(fileName = "StoreEndPos", menuName = "StoreEndPos")]
public class StoreEndPose : ScriptableObject
{
    /// <summary>
    /// Track where the body and limb transforms are
    /// </summary>
    [System.Serializable]
    public class Tran
    {
        public Transform target;
        public List<Vector3> pos;
        public List<Quaternion> rot;
    }

    public int changeToTrack;

    /// <summary>
    /// Slots are fixed by index: 0 body, 1 left arm, 2 right arm, 3 right leg, 4 left leg.
    /// </summary>
    public Tran[] targets = new Tran[5];

    public Quaternion bodyRot;
    public Vector3 bodyPos;

    [PropertyTooltip("Store Positions of child"), Button(ButtonSizes.Small)]
    public void StoreEndPos()
    {
        for (int i = 0; i < targets.Length; i++)
        {

            if (i == 0)//body store
                targets[0].target = GameObject.Find("Body(Clone)").transform;
            else if (i == 1)//arm Left
                targets[1].target = GameObject.Find("ArmLeft").transform;
            else if (i == 2)//arm right
                targets[2].target = GameObject.Find("ArmRight").transform;
            else if (i == 3)//leg right
                targets[3].target = GameObject.Find("LegRight").transform;
            else if (i == 4)//leg left
                targets[i].target = GameObject.Find("LegLeft").transform;

            // New lists are made on each run, so a capture replaces the previous one instead of
            // adding to it.
            targets[i].pos = new List<Vector3>();
            targets[i].rot = new List<Quaternion>();

            //arm &leg pos
            if (i != 0)
            {
                // Limb slots store one entry for each child, in child order; the body slot stores
                // only its own transform.
                for (int j = 0; j < targets[i].target.childCount; j++)
                {
                    targets[i].pos.Add(targets[i].target.GetChild(j).position);
                    targets[i].rot.Add(targets[i].target.GetChild(j).rotation);
                }
            }
            else//body pos
            {
                targets[i].pos.Add(targets[i].target.position);
                targets[i].rot.Add(targets[i].target.rotation);
            }
        }

        // The body's transform is also kept in bodyPos and bodyRot, matching the entry in slot 0.
        bodyPos = GameObject.Find("Body(Clone)").transform.position;
        bodyRot = GameObject.Find("Body(Clone)").transform.rotation;
    }
}
