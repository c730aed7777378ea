/*
 * Lets the player drag a body's limbs with a finger and pin them to dots. A touch down turns the
 * screen point into world space and picks the nearest LIMB collider under it. PickUp then frees
 * that limb from its dot and makes it follow, and Update moves its target with the finger each
 * frame. On touch up the limb is pinned on the dot it touches, displacing any limb already there,
 * or dropped loose through Release. Each change is announced through a static C# event and a
 * UnityEvent on the limb or GameController. The held limb, grab offset and last pointer data are
 * fields shared by these callbacks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using Sirenix.OdinInspector;

public class LimbsControl : MonoBehaviour
{

    public bool debug;

    /// <summary>
    /// Drag values applied to every Rigidbody2D under the limb's parent when Release drops a limb
    /// without a pin; PickUp applies the Normal pair below instead.
    /// </summary>
    public float linearDragWhenLoose;
    public float angulerDragWhenLoose;

    public float linearDragNormal;
    public float angulerDragNormal;

    [Header("References")]
    public StorePositionsOfChildren storePos;

    public LayerMask whatIsLimb;

    /// <summary>
    /// Optional marker. It is hidden when the component is enabled and on touch up, shown on
    /// pick-up, and kept under the finger by Update.
    /// </summary>
    public SpriteRenderer touchIndicator;

    /// <summary>
    /// The limb held by the finger, or null. PickUp sets it; touch up and PinDown clear it. Update
    /// moves a target only while it is set.
    /// </summary>
    public FollowTarget limb;

    /// <summary>
    /// These events are static, so subscribers hear every LimbsControl instance. Each is raised
    /// only through the matching lower-case method below.
    /// </summary>
    public delegate void LimbPickUp(FollowTarget limb);
    public static event LimbPickUp OnLimbPickUp;

    public delegate void LimbRelease(FollowTarget limb);
    public static event LimbRelease OnLimbRelease;


    public delegate void LockPin(FollowTarget limb, Dot dot);
    public static event LockPin OnLockPin;

    public delegate void UnlockPin(FollowTarget limb, Dot dot);
    public static event UnlockPin OnUnlockPin;

    public delegate void UnlockNoTarget(FollowTarget limb);
    public static event UnlockNoTarget OnUnlockNoTarget;

    public delegate void UnlockTimedOut(FollowTarget limb, Dot dot);
    public static event UnlockTimedOut OnUnlockTimedOut;

    public delegate void HoverControlledLimb(FollowTarget limb, Dot dot);
    public static event HoverControlledLimb OnHoverControlledLimb;

    public delegate void HoverLoseLimb(FollowTarget limb, Dot dot);
    public static event HoverLoseLimb OnHoverLoseLimb;

    public delegate void HoverControlledLimbExit(FollowTarget limb, Dot dot);
    public static event HoverControlledLimbExit OnHoverControlledLimbExit;

    public delegate void HoverLoseLimbExit(FollowTarget limb, Dot dot);
    public static event HoverLoseLimbExit OnHoverLoseLimbExit;

    public delegate void FirstInteractionComplete(FollowTarget limb, Dot dot);
    public static event FirstInteractionComplete OnFirstInteractionComplete;

    /// <summary>
    /// Every on... method below follows the same order: an optional trace, the static event if
    /// anyone subscribed, then a UnityEvent. Here that UnityEvent is the limb's own OnPickUp, so
    /// limb must not be null. The others call GameController.instance, which must exist.
    /// </summary>
    public void onLimbPickUp(FollowTarget limb)
    {

        if (debug)
        { 
            Debug.Log("onLimbPickUp");
        }

        if (OnLimbPickUp != null)
        {
            OnLimbPickUp(limb);
        }

        limb.OnPickUp.Invoke();

    }

    public void onLimbRelease(FollowTarget limb)
    {

        if (debug)
        { 
            Debug.Log("onLimbRelease");
        }

        if (OnLimbRelease != null)
        {
            OnLimbRelease(limb);
        }

        limb.OnReleaseFinger.Invoke();
    }

    public void onLockPin(FollowTarget limb, Dot dot)
    {

        if (debug)
        { 
            Debug.Log("onLockPin");
        }


        if (OnLockPin != null)
        {
            OnLockPin(limb, dot);
        }

        GameController.instance.OnLock.Invoke();
    }

    public void onUnlockPin(FollowTarget limb, Dot dot)
    {

        if (debug)
        { 
            Debug.Log("onUnlockPin");
        }

        if (OnUnlockPin != null)
        {
            OnUnlockPin(limb, dot);
        }
        GameController.instance.OnUnlock.Invoke();
    }

    public void onUnlockNoTarget(FollowTarget limb)
    {

        if (debug)
        { 
            Debug.Log("onUnlockNoTarget");
        }


        if (OnUnlockNoTarget != null)
        {
            OnUnlockNoTarget(limb);
        }
        GameController.instance.OnUnlock_NoTarget.Invoke();
    }

    public void onUnlockTimedOut(FollowTarget limb, Dot dot)
    {

        if (debug)
        { 
            Debug.Log("onUnlockTimedOut");
        }
       
        if (OnUnlockTimedOut != null)
        {
            OnUnlockTimedOut(limb, dot);
        }
        GameController.instance.OnUnlock_TimedOut.Invoke();
    }

    public void onHoverControlledLimb(FollowTarget limb, Dot dot)
    {

        if (debug)
        { 
            Debug.Log("onHoverControlledLimb");
        }

        if (OnHoverControlledLimb != null)
        {
            OnHoverControlledLimb(limb, dot);
        }
        GameController.instance.OnHover_ControlledLimb.Invoke();
    }

    public void onHoverLoseLimb(FollowTarget limb, Dot dot)
    {

        if (debug)
        { 
            Debug.Log("onHoverLoseLimb");
        }


        if (OnHoverLoseLimb != null)
        {
            OnHoverLoseLimb(limb, dot);
        }
        GameController.instance.OnHover_LoseLimb.Invoke();
    }

    public void onHoverControlledLimbExit(FollowTarget limb, Dot dot)
    {

        if (debug)
        { 
            Debug.Log("onHoverControlledLimbExit");
        }


        if (OnHoverControlledLimbExit != null)
        {
            OnHoverControlledLimbExit(limb, dot);
        }

        GameController.instance.OnHoverExit_ControlledLimb.Invoke();
    }

    public void onHoverLoseLimbExit(FollowTarget limb, Dot dot)
    {

        if (debug)
        { 
            Debug.Log("onHoverLoseLimbExit");
        }


        if (OnHoverLoseLimbExit != null)
        {
            OnHoverLoseLimbExit(limb, dot);
        }

        GameController.instance.OnHoverExit_LoseLimb.Invoke();
    }

    /// <summary>
    /// Reached only from touch up, at most once per component, because FirstInteraction is set true
    /// and never reset.
    /// </summary>
    public void onFirstInteractionComplete(FollowTarget limb, Dot dot)
    {

        if (debug)
        { 
            Debug.Log("onFirstInteractionComplete");
        }


        if (OnFirstInteractionComplete != null)
        {
            OnFirstInteractionComplete(limb, dot);
        }

        GameController.instance.FirstInteractionCompleteEvent.Invoke();

    }


    private void Start()
    {

        // Cached for PinDown, which calls CheckPoop after every pin; without a BodyReferences on
        // this object, PinDown throws.
        bodyReference = GetComponent<BodyReferences>();

        if (storePos != null)
        {
            storePos.ApplyPos();
        }
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled component from reacting
        // to the static input events.
        InputController.OnTouchFingerUp += InputController_OnTouchFingerUp;
        InputController.OnTouchFingerDown += InputController_OnTouchFingerDown;

        if (touchIndicator != null)
        { 
            touchIndicator.enabled = false;
        }
    }

    private void OnDisable()
    {
        InputController.OnTouchFingerUp -= InputController_OnTouchFingerUp;
        InputController.OnTouchFingerDown -= InputController_OnTouchFingerDown;
    }

    void InputController_OnTouchFingerUp(PointerEventData touchData)
    {

        // Touches are ignored outside Starting, Playing and Dead. A limb still held when another
        // state begins stays in limb and keeps following in Update until a touch up in one of
        // these states.
        if (GameController.instance.gameState == GameController.GameState.Starting
            || GameController.instance.gameState == GameController.GameState.Playing
            || GameController.instance.gameState == GameController.GameState.Dead)
        {

            if (debug)
            { 
                Debug.Log("Touch up, Position :" + touchData.position);
            }

            if (touchIndicator != null)
            { 
                touchIndicator.enabled = false;
            }

            // A touch up with nothing held only hides the indicator and clears limb.
            if (limb != null)
            {
                onLimbRelease(limb);

                // The limb pins on an interactable dot it touches, or anywhere while the
                // pin-anywhere cheat is on. Under the cheat, touchingDot may be null, and then the
                // swap step is skipped. Cheats.instance must exist.
                if ((limb.touchingDot != null && limb.touchingDot.isInteractable) || Cheats.instance.Cheat_pinAnyWhere)
                {
                    // A dot takes one pinned limb: its occupant is dropped loose first so the new
                    // limb can take the place.
                    if (limb.touchingDot != null && limb.touchingDot.pinnedLimb != null)
                    { 
                        // if there is a pinned dot, force release it...

                        Dot sharedDot = limb.touchingDot;
                        // The occupant is captured before Release so the swap callback and the
                        // explosive force below still reach it.
                        FollowTarget displacedLimb = limb.touchingDot.pinnedLimb;

                        Release(false, limb.touchingDot.pinnedLimb);
                        displacedLimb.OnSwapDettach.Invoke();


                        // add the displaced limb an explosive force outside pinned radius...
                        sharedDot.AddExploForce(displacedLimb);
                    }

                    // PinDown pins the held limb, starts the half-second cooldown and sets limb to
                    // null.
                    PinDown();

                    if (!FirstInteraction)
                    { 
                        // A pin made in the Dead state does not count, so the first-interaction
                        // event waits for a pin in Starting or Playing.
                        if (GameController.instance.gameState != GameController.GameState.Dead)
                        { 
                            FirstInteraction = true;

                            // PinDown has cleared limb; lastLimb is the limb it just pinned.
                            if (lastLimb != null && lastLimb.touchingDot != null)
                            { 
                                onFirstInteractionComplete(lastLimb, lastLimb.touchingDot);
                            }
                            else
                            { 
                                onFirstInteractionComplete(null, null);
                            }
                        }
                    }

                }
                else
                {
                    // With no valid dot the limb is dropped loose; Release also raises the
                    // timed-out unlock event.
                    limb.OnReleaseFingerLoose.Invoke();
                    Release(false, limb);
                }
            }

            // Cleared on every handled touch up, pinned or not, so Update stops moving the target.
            limb = null;

        }

    }

    void InputController_OnTouchFingerDown(PointerEventData touchData)
    {

        if (GameController.instance.gameState == GameController.GameState.Starting
            || GameController.instance.gameState == GameController.GameState.Playing
            || GameController.instance.gameState == GameController.GameState.Dead)
        { 

            if (debug)
            { 
                Debug.Log("Touch down, Position :" + touchData.pressPosition);
            }

            // Stored on every touch down, even when no limb is hit. PickUp reads its
            // pressPosition, and Update reads its position only while a limb is held.
            eventData = touchData;

            Vector3 pressPosition = Vector3.zero;

            if (GameController.instance.gameState == GameController.GameState.Playing
                || GameController.instance.gameState == GameController.GameState.Starting)
            { 
                pressPosition = Camera.main.ScreenToWorldPoint(eventData.pressPosition);
            }
            else if (GameController.instance.gameState == GameController.GameState.Dead)
            {
                pressPosition = GameController.instance.endGameCamera.ScreenToWorldPoint(eventData.pressPosition);
            }

            // A circle of radius 0.01 finds only the colliders that contain the touch point,
            // filtered to the whatIsLimb layers.
            Collider2D[] overLaps = Physics2D.OverlapCircleAll(pressPosition, 0.01f, whatIsLimb);

            // with these overlaps...
            // pick the nearest one :/

            Collider2D closestLimb = null;
            // -1 marks that no LIMB collider has been seen yet. Distances are measured to each
            // collider's transform position, not to its surface. Example: LIMB hits whose
            // transforms are 0.3 and 0.1 away leave the 0.1 one as closestLimb.
            float distance = -1f;

            for (int i = 0; i < overLaps.Length; i++)
            {

                if (overLaps[i].tag == "LIMB")
                {

                    // focus on the closest of the set

                    if (distance < 0f)
                    {
                        closestLimb = overLaps[i];

                        distance = (closestLimb.transform.position - pressPosition).magnitude;

                    }
                    else
                    {
                        float distToCheck = (overLaps[i].transform.position - pressPosition).magnitude;
                        if (distToCheck < distance)
                        {
                            distance = distToCheck;
                            closestLimb = overLaps[i];
                        }
                    }

                }
            }

            if (closestLimb != null)
            {

                FollowTarget foundLimb = closestLimb.GetComponent<FollowTarget>();

                if (foundLimb != null)
                {
                    // Skipping lastLimb stops a limb pinned within the last 0.5 s from being
                    // grabbed again at once; SameLimbUnpinCD clears lastLimb afterwards.
                    if (foundLimb != lastLimb)
                    {
                        if (touchIndicator != null)
                        {
                            touchIndicator.enabled = true;
                        }
                        PickUp(foundLimb);

                    }
                }
            }

        }

    }

    /// <summary>
    /// Each frame while a limb is held, its target goes to the finger's world point plus the grab
    /// offset minus the gyro's local position. Example: offset (0.5, -0.2), finger at world (4, 4)
    /// and gyro at zero give a target of (4.5, 3.8).
    /// </summary>
    void Update()
    {

        if (limb != null && eventData != null)
        {

            Vector3 gyroOffset = Vector3.zero;

            if (GameController.instance.gyro != null)
            {
                gyroOffset = GameController.instance.gyro.transform.localPosition;
            }

            Vector3 targetPosition = Vector3.zero;

            if (GameController.instance.gameState == GameController.GameState.Dead)
            {
                // A depth of 10 is used both here and in PickUp, so the grab offset and the target
                // are built from points at the same depth.
                targetPosition = GameController.instance.endGameCamera.ScreenToWorldPoint(new Vector3(
                eventData.position.x,
                eventData.position.y,
                10f));
            }
            else
            {
                targetPosition = Camera.main.ScreenToWorldPoint(new Vector3(
                eventData.position.x,
                eventData.position.y,
                10f));
            }

            // pass alone changes...
            // via the screen touch...

            limb.target.transform.position = targetPosition + targetoffset - gyroOffset;

            if (touchIndicator != null)
            { 
                touchIndicator.transform.position = (targetPosition - gyroOffset);
            }
        }
    }

    /// <summary>
    /// Limb position minus the touch's world point at pick-up, so the limb keeps its place relative
    /// to the finger instead of jumping onto it.
    /// </summary>
    Vector3 targetoffset;

    /// <summary>
    /// The limb pinned most recently. It is non-null only during the 0.5 s after a pin, and touch
    /// down will not pick it up while it is set.
    /// </summary>
    FollowTarget lastLimb;

    PointerEventData eventData;

    BodyReferences bodyReference;

    bool FirstInteraction;

    /// <summary>
    /// Makes closestLimb the held limb and undoes any pin it had, so physics, the pin and the up
    /// forces all switch to the grabbed state together.
    /// </summary>
    void PickUp(FollowTarget closestLimb)
    {

        if (debug)
        { 
            Debug.Log("Picking up :" + closestLimb.name);
        }

        limb = closestLimb;

        if (GameController.instance.gameState == GameController.GameState.Playing
            || GameController.instance.gameState == GameController.GameState.Starting)
            { 
            // Reads eventData.pressPosition, so the touch-down handler must store eventData before
            // calling here. In any other game state, targetoffset keeps its old value.
            targetoffset = limb.transform.position
                - Camera.main.ScreenToWorldPoint(new Vector3(
                eventData.pressPosition.x,
                eventData.pressPosition.y,
                10f));
        }
        else if (GameController.instance.gameState == GameController.GameState.Dead)
        {
            targetoffset = limb.transform.position
                - GameController.instance.endGameCamera.ScreenToWorldPoint(new Vector3(
                eventData.pressPosition.x,
                eventData.pressPosition.y,
                10f));
        }

        if (limb != null)
        {
            // Every child of the limb's parent is treated as a body part and must carry a
            // Rigidbody2D; a child without one makes this throw.
            for (int i = 0; i < limb.transform.parent.childCount; i++)
            {
                Rigidbody2D rigidBodyOfChild = limb.transform.parent.GetChild(i).GetComponent<Rigidbody2D>();
                rigidBodyOfChild.angularDrag = angulerDragNormal;
                rigidBodyOfChild.drag = linearDragNormal;
            }

            // Zeroing velocity drops any motion from before the grab, so following starts from
            // rest.
            limb.GetComponent<Rigidbody2D>().velocity = Vector3.zero;

            // Turning off the pin component frees the limb; follow makes it track limb.target,
            // which Update moves.
            limb.pin.enabled = false;
            limb.follow = true;

            // The unlock event fires before Unpin and before pinnedDot is cleared, so listeners
            // still see the dot. A limb with no dot raises the no-target variant instead.
            if (limb.pinnedDot != null)
            {
                onUnlockPin(limb, limb.pinnedDot);

                limb.pinnedDot.Unpin();
                limb.pinnedDot = null;
            }
            else
            {
                onUnlockNoTarget(limb);
            }

            // involving all the constant up forces ?

            ConstantUpForce[] ups = limb.transform.parent.GetComponentsInChildren<ConstantUpForce>();

            for (int i = 0; i < ups.Length; i++)
            {
                ups[i].grabbing = true;
            }

            onLimbPickUp(limb);
        }
    }

    /// <summary>
    /// With pin true, the path PinDown takes, only follow and grabbing are turned off, and the pin
    /// left by PinMe stays. With pin false the limb drops loose: its pin and pinnedDot are cleared,
    /// every body part gets the loose drag, and the timed-out unlock event fires, with a null dot
    /// if the limb was not pinned.
    /// </summary>
    public void Release(bool pin, FollowTarget targetLimb)
    {

        targetLimb.follow = false;

        if (pin == false)
        {

            if (debug)
            { 
                Debug.Log("Releasing :" + targetLimb.gameObject.name);
            }

            targetLimb.pin.enabled = false;
            targetLimb.pin.connectedBody = null;
            // Read before clearing so the event still receives the dot the limb left.
            Dot releasedDot = targetLimb.pinnedDot;
            targetLimb.pinnedDot = null;

            for (int i = 0; i < targetLimb.transform.parent.childCount; i++)
            {
                Rigidbody2D rigidBodyOfChild = targetLimb.transform.parent.GetChild(i).GetComponent<Rigidbody2D>();
                rigidBodyOfChild.angularDrag = angulerDragWhenLoose;
                rigidBodyOfChild.drag = linearDragWhenLoose;
            }

            onUnlockTimedOut(targetLimb, releasedDot);
        }

        // involving all the constant up forces ?

        ConstantUpForce[] ups = targetLimb.transform.parent.GetComponentsInChildren<ConstantUpForce>();

        // Runs on both paths, so the up forces stop treating the body as grabbed.
        for (int i = 0; i < ups.Length; i++)
        {
            ups[i].grabbing = false;
        }

    }

    /// <summary>
    /// Requires a held limb; touch up calls it while limb is set, and it leaves limb null.
    /// </summary>
    public void PinDown()
    {

        if (debug)
        { 
            Debug.Log("Pinning :" + limb.gameObject.name);
        }

        lastLimb = limb;

        // StopAllCoroutines cancels an earlier cooldown so a fresh 0.5 s starts from this pin; it
        // also stops any other coroutine on this component.
        StopAllCoroutines();
        StartCoroutine(SameLimbUnpinCD());

        limb.PinMe();
        // Reads pinnedDot after PinMe, so the lock event gets the dot as PinMe leaves it.
        onLockPin(limb, limb.pinnedDot);

        Release(true, limb);

        limb = null;

        bodyReference.CheckPoop();
    }

    IEnumerator SameLimbUnpinCD()
    {
        yield return new WaitForSeconds(0.5f);
        lastLimb = null;
    }
}
