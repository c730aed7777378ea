/*
 * A Dot whose pinned limb joint connects to a separate hinge body. The hinge is moved to the
 * limb's position on pinning and detached on unpinning.
 */
using UnityEngine;

public class SliderDot : Dot
{
    public Rigidbody2D hingePoint;

    Vector2 oriPos;
    Vector2 store;
    public override void Init()
    {
        base.Init();
    }

    public override void PinnedEffect()
    {
        base.PinnedEffect();
        if (pinnedLimb!=null)
        {
            pinnedLimb.pin.connectedBody = hingePoint;
            hingePoint.position = pinnedLimb.transform.position;
        }
    }
    public override void UnPinnedEffect()
    {
        pinnedLimb.pin.connectedBody = null;
        base.UnPinnedEffect();
    }
}
