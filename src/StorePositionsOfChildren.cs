/*
 * Asset that snapshots a body pose and restores it, driven by two Inspector buttons. StorePos and
 * ApplyPos each resolve five transforms, the body and four limb roots. They take them from
 * GameController's body when an instance exists, or else by scene object name. StorePos records
 * every child's local position and rotation plus the body's world pose. ApplyPos zeroes body
 * velocities and writes those values back. Pose lists are matched to targets by slot index, so
 * both methods must use the same mapping.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;


[CreateAssetMenu(fileName ="StorePos" ,menuName ="StorePos")]
public class StorePositionsOfChildren : ScriptableObject
{
    public int changeToTrack;
    /// <summary>
    /// When false, ApplyPos restores only the body's rotation and leaves its position.
    /// </summary>
    public bool usePos;
    public Vector3 bodyPos;
    public Quaternion bodyRot;
    /// <summary>
    /// The loops run over targets.Length but only assign targets for indices 0 to 4.
    /// </summary>
    public Tran[] targets = new Tran[5];
    [System.Serializable]
    public class Tran
    {
        public Transform target;
        public List<Vector3> pos;
        public List<Quaternion> rot;
    }
    [Button(ButtonSizes.Small)]
    [PropertyTooltip("Store Positions of child")]
    public void StorePos()
    {

        for (int j = 0; j < targets.Length; j++)
        {
            if (GameController.instance != null)
            {
                // Limb entries are taken in the order 0, 1, 3, 2, so slot 3 holds limbs[3] and
                // slot 4 holds limbs[2]. The name branch maps those slots to LegRight and LegLeft,
                // and ApplyPos repeats this mapping.
                if(j ==0)
                {
                    targets[0].target = GameController.instance.body.transform;
                }
                else if(j == 1)
                {
                    targets[1].target = GameController.instance.body.limbs[0].parent;
                }
                else if (j == 2)
                {
                    targets[2].target = GameController.instance.body.limbs[1].parent;
                }
                else if (j == 3)
                {
                    targets[3].target = GameController.instance.body.limbs[3].parent;
                }
                else if (j == 4)
                {
                    targets[4].target = GameController.instance.body.limbs[2].parent;
                }
            }
            else
            {
                // Without a GameController the scene is searched by exact object name, so these
                // names must exist in the open scene.
                if (j == 0)
                {
                    targets[0].target = GameObject.Find("Body").transform;
                }
                else if (j == 1)
                {
                    targets[1].target = GameObject.Find("ArmLeft").transform;
                }
                else if (j == 2)
                {
                    targets[2].target = GameObject.Find("ArmRight").transform;
                }
                else if (j == 3)
                {
                    targets[3].target = GameObject.Find("LegRight").transform;
                }
                else if (j == 4)
                {
                    targets[j].target = GameObject.Find("LegLeft").transform;
                }
            }

            // The lists are replaced rather than appended to, so each store overwrites that slot's
            // previous snapshot.
            targets[j].pos = new List<Vector3>();
            targets[j].rot = new List<Quaternion>();
            for (int i = 0; i < targets[j].target.childCount; i++)
            {
                targets[j].pos.Add(targets[j].target.GetChild(i).localPosition);
                targets[j].rot.Add(targets[j].target.GetChild(i).localRotation);
            }
        }

        bodyPos = targets[0].target.position;
        bodyRot = targets[0].target.rotation;
    }

    [Button(ButtonSizes.Small)]
    [PropertyTooltip("Apply Positions")]
    public void ApplyPos()
    {

        if (GameController.instance != null)
        {
            var body = GameController.instance.body;
            // Velocities are cleared before anything moves, so leftover linear motion does not
            // carry into the restored pose.
            var rbs = body.GetComponentsInChildren<Rigidbody2D>();
            for (int i = 0; i < rbs.Length; i++)
            {
                rbs[i].velocity = Vector2.zero;
            }
        }
        // Targets are resolved again with the same mapping as StorePos, so the restored values
        // reach the current scene's objects.
        for (int j = 0; j < targets.Length; j++)
        {
            if (GameController.instance != null)
            {
                var body = GameController.instance.body;
                if (j == 0)
                {
                    targets[j].target = body.transform;
                }
                else if (j == 1)
                {
                    targets[j].target = body.limbs[0].parent;
                }
                else if (j == 2)
                {
                    targets[j].target = body.limbs[1].parent;
                }
                else if (j == 3)
                {
                    targets[j].target = body.limbs[3].parent;
                }
                else if (j == 4)
                {
                    targets[j].target = body.limbs[2].parent;
                }
            }
            else
            {
                if (j == 0)
                {
                    targets[j].target = GameObject.Find("Body").transform;
                }
                else if (j == 1)
                {
                    targets[j].target = GameObject.Find("ArmLeft").transform;
                }
                else if (j == 2)
                {
                    targets[j].target = GameObject.Find("ArmRight").transform;
                }
                else if (j == 3)
                {
                    targets[j].target = GameObject.Find("LegRight").transform;
                }
                else if (j == 4)
                {
                    targets[j].target = GameObject.Find("LegLeft").transform;
                }
            }
        }

        if (usePos)
        {
            targets[0].target.position = bodyPos;
        }
        targets[0].target.rotation = bodyRot;

        for (int j = 0; j < targets.Length; j++)
        {
            if (targets[j].pos.Count > 0 && targets[j].rot.Count > 0)
            {
                // GetChild is called for each stored index, so the target needs at least as many
                // children, in the same order, as were recorded.
                for(int i = 0; i < targets[j].pos.Count; i++)
                {
                    targets[j].target.GetChild(i).localPosition = targets[j].pos[i];
                    targets[j].target.GetChild(i).localRotation = targets[j].rot[i];
                }
            }
            else
            {
                Debug.Log("No value stored");
            }

            // Any ArmRender on the slot's target is redrawn via RenderArm after its children move.
            var armRender = targets[j].target.GetComponent<ArmRender>();
            if (armRender!= null)
            {
                armRender.RenderArm();
            }
        }
    }
}
