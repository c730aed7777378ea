/*
 * Drives one limb of a body. While follow is set, it steers the limb's Rigidbody2D toward a shared
 * target, and every physics step it checks for a dot and for collectables under the limb. Entering
 * or leaving a dot fires the dot's hover events and the body's limb-control callbacks, choosing
 * the ControlledLimb or LoseLimb variant by follow, and recolours the hover targets. Update pins
 * the limb through PinMe and shows the disconnected indicator when the limb is neither pinned nor
 * the one being controlled.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class FollowTarget : MonoBehaviour
{
    public BodyReferences body;
    public Transform target;
    public GameObject disconnectedIndicator;
    Rigidbody2D RB;
    public float force;
    public float maxForce;
    public HingeJoint2D pin;
    public bool follow = false;

    public Dot touchingDot;
    public Dot pinnedDot;
    bool wasTouchingDot;

    public bool showGizmos;

    public UnityEvent OnPickUp;
    public UnityEvent OnReleaseFinger;
    public UnityEvent OnReleaseFingerLoose;
    public UnityEvent OnTimeoutDettach;
    public UnityEvent OnSwapDettach;
    public UnityEvent OnPinned;

    // Use this for initialization
    void Start()
    {
        RB = GetComponent<Rigidbody2D>();
        body = GetComponentInParent<BodyReferences>();
        // target is GameController's shared followTarget, so GameController.instance must exist by
        // Start.
        target = GameController.instance.followTarget;
    }

    private void OnDrawGizmos()
    {
        if (showGizmos)
        {
            Gizmos.color = Color.blue;
            Gizmos.DrawSphere(transform.position, body.collectableDetectRadius);
        }
    }

    private void FixedUpdate()
    {
        // While the game state is Dieing, nothing is steered or detected.
        if (GameController.instance.gameState != GameController.GameState.Dieing)
        {
            if (target != null && follow == true && body.limbControl.enabled == true)
            {
                Vector2 vec2Target = target.position - transform.position;
                float vec2TargetMag = vec2Target.magnitude;
                // Speed is proportional to distance, capped at maxForce and zeroed within 0.1
                // units. With force 10 and maxForce 5, a target 0.3 away gives a speed of 3 along
                // the gap. A target 2 away gives 20, which is capped to 5 along the normalized
                // direction.
                if (vec2TargetMag > 0.1f)
                {
                    if (maxForce <= vec2Target.magnitude * force)
                    {
                        RB.velocity = vec2Target.normalized * maxForce;
                    }
                    else
                    {
                        RB.velocity = vec2Target * force;
                    }
                }
                else
                {
                    RB.velocity = Vector2.zero;
                }
            }
            //Dot detection

            Collider2D touchingDotCollider = Physics2D.OverlapCircle(transform.position, body.dotDetectRadius, body.whatIsDot);
            // Only the collider that OverlapCircle returns within dotDetectRadius on the whatIsDot
            // layers is checked, and it must be tagged DOT; anything else counts as leaving the
            // current dot.
            if (touchingDotCollider != null && touchingDotCollider.CompareTag("DOT") == true)
            {
                // Staying over the same dot does nothing, so hover handling fires on arrival
                // rather than every step.
                if (touchingDot != touchingDotCollider.gameObject.GetComponent<Dot>())
                {
                    // Moving straight from one dot to another leaves the old dot as a gap would,
                    // so the new dot gets its own hover colour and hover events.
                    if (touchingDot != null && wasTouchingDot == true)
                    {
                        if (follow)
                        {
                            touchingDot.OnHoverExit_ControlledLimb.Invoke();
                            body.limbControl.onHoverControlledLimbExit(this, touchingDot);
                        }
                        else
                        {
                            touchingDot.OnHoverExit_LoseLimb.Invoke();
                            body.limbControl.onHoverLoseLimbExit(this, touchingDot);
                        }
                        wasTouchingDot = false;
                    }

                    touchingDot = touchingDotCollider.gameObject.GetComponent<Dot>();

                    // Entry handling runs once for a newly detected dot, and setting
                    // wasTouchingDot afterwards stops it repeating until that dot is exited.
                    if(wasTouchingDot == false)
                    {
                        // The colour is the dot's randomColors entry at its colorID. Each non-null
                        // target gets it on its Image, its SpriteRenderer, or both.
                        body.hoveringDotColor = touchingDot.randomColors[touchingDot.colorID];
                        for (int i = 0; i < body.hoverColorTarget.Length; i++)
                        {
                            if (body.hoverColorTarget[i] != null)
                            {
                                if (body.hoverColorTarget[i].GetComponent<Image>() != null)
                                {
                                    body.hoverColorTarget[i].GetComponent<Image>().color = body.hoveringDotColor;
                                }
                                if (body.hoverColorTarget[i].GetComponent<SpriteRenderer>() != null)
                                {
                                    body.hoverColorTarget[i].GetComponent<SpriteRenderer>().color = body.hoveringDotColor;
                                }
                            }
                        }

                        // The same colour is copied to GameController, so its shared targets show
                        // whichever limb most recently entered a dot.
                        GameController.instance.hoveringDotColor = body.hoveringDotColor;
                        for (int i = 0; i < GameController.instance.hoverColorTarget.Length; i++)
                        {
                            if (GameController.instance.hoverColorTarget[i] != null)
                            {
                                if (GameController.instance.hoverColorTarget[i].GetComponent<Image>() != null)
                                {
                                    GameController.instance.hoverColorTarget[i].GetComponent<Image>().color = GameController.instance.hoveringDotColor;
                                }
                                if (GameController.instance.hoverColorTarget[i].GetComponent<SpriteRenderer>() != null)
                                {
                                    GameController.instance.hoverColorTarget[i].GetComponent<SpriteRenderer>().color = GameController.instance.hoveringDotColor;
                                }
                            }
                        }

                        if(follow)
                        {
                            touchingDot.OnHover_ControlledLimb.Invoke();
                            body.limbControl.onHoverControlledLimb(this, touchingDot);
                        }
                        else
                        {
                            touchingDot.OnHover_LoseLimb.Invoke();
                            body.limbControl.onHoverLoseLimb(this, touchingDot);
                        }


                        wasTouchingDot = true;
                    }
                }
            }
            else if (touchingDot != null)
            {
                // Exit events fire only if entry events did. They use follow as it is now, so a
                // limb pinned while over a dot gets the LoseLimb exit.
                if (wasTouchingDot == true)
                {
                    if (follow)
                    {
                        touchingDot.OnHoverExit_ControlledLimb.Invoke();
                        body.limbControl.onHoverControlledLimbExit(this, touchingDot);
                    }
                    else
                    {
                        touchingDot.OnHoverExit_LoseLimb.Invoke();
                        body.limbControl.onHoverLoseLimbExit(this, touchingDot);
                    }

                    wasTouchingDot = false;
                }

                // Clearing touchingDot stops Update's auto-pin check and lets the same dot fire
                // entry again on return.
                touchingDot = null;
            }

            //Collectable detection
            Collider2D[] touchingCollectables = Physics2D.OverlapCircleAll(transform.position, body.collectableDetectRadius, body.whatIsDot);
            // Collectables are searched within collectableDetectRadius but with the whatIsDot
            // mask. Those tagged COLLECTABLES are collected only on steps where the primary mouse
            // button is held.
            for (int i = 0; i < touchingCollectables.Length; i++)
            {
                if (touchingCollectables[i] != null && touchingCollectables[i].tag == "COLLECTABLES")
                {
                    Collectables thisCollectable = touchingCollectables[i].GetComponent<Collectables>();
                    if (Input.GetMouseButton(0))
                    {
                        thisCollectable.Collected();
                    }
                }
            }
        }
    }

    private void Update()
    {
        // Auto-pins when over a dot, not yet pinned, and with both the pin joint and limb control
        // enabled. Once pinnedDot is set, this stops repeating each frame.
        if(touchingDot != null && pinnedDot == null && pin.enabled && body.limbControl.enabled == true)
        {
            PinMe();
        }

        // The indicator is hidden for a pinned limb or for the limb limbControl currently holds.
        if (pin.enabled == true || body.limbControl.limb == this)
        {
            disconnectedIndicator.SetActive(false);
        }
        else
        {
            disconnectedIndicator.SetActive(true);
        }
    }

    /// <summary>
    /// Registers this limb with the touched dot and stores it as pinnedDot, then stops steering,
    /// enables the hinge and raises OnPinned. With no touched dot, only those last three steps
    /// happen.
    /// </summary>
    public void PinMe()
    {
        if (touchingDot != null)
        {
            touchingDot.pinnedLimb = this;
            touchingDot.Pinned(this);
            pinnedDot = touchingDot;
        }
        follow = false;
        pin.enabled = true;
        OnPinned.Invoke();
    }
}
