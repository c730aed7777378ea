/*
 * An editor button lays out the joint children of each limb in a straight horizontal line from the
 * limb's parent, with one spacing for arms and another for legs.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[RequireComponent(typeof(BodyReferences))]
public class AdjustLimbsLength : MonoBehaviour
{
    [Header("Originally 0.15 for both")]
    public float armsJointDistance = 0.15f;
    public float legsJointDistance = 0.15f;

    [PropertyTooltip("Change Length"), Button(ButtonSizes.Small)]
    public void ChangeLength()
    {
        BodyReferences body = this.GetComponent<BodyReferences>();

        //Go through datas:
        for (int i = 0; i < body.limbs.Length; i++)
        {
            //joints
            for (int j = 0; j < 10; j++)
            {
                float jointDistance = 0;

                // Limbs 0 and 1 use the arm spacing and the rest use the leg spacing; limbs 0 and
                // 2 extend toward negative x. Each limb parent needs at least ten children.
                // Example: a spacing of 0.15 puts child 4 at 0.6 from the parent.
                if (i == 0 || i == 1)
                {
                    jointDistance = armsJointDistance;
                }
                else
                {
                    jointDistance = legsJointDistance;
                }

                if (i == 0 || i == 2)//left
                {
                    body.limbs[i].parent.GetChild(j).position = body.limbs[i].parent.position + new Vector3(jointDistance * -j, 0, 0);
                }
                else//right
                {
                    body.limbs[i].parent.GetChild(j).position = body.limbs[i].parent.position + new Vector3(jointDistance * j, 0, 0);
                }
            }
        }
    }
}
