/*
 * Turns pointer down and up on this UI object into static events. Only pointerId 0 (first touch)
 * and -1 (left mouse button) are handled. Down stores the event in touchData and sets
 * GeneralGameController's touching flag, and up clears both.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InputController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public static InputController instance;

    public delegate void TouchFingerDown(PointerEventData touchData);
    public static event TouchFingerDown OnTouchFingerDown;

    public delegate void TouchFingerUp(PointerEventData touchData);
    public static event TouchFingerUp OnTouchFingerUp;

    public bool debug;
    public PointerEventData touchData;

    public void OnPointerDown(PointerEventData eventData)
    {
        // Other pointer ids are ignored, so a second finger's down or up neither raises events nor
        // changes the touching flag.
        if (eventData.pointerId == 0 || eventData.pointerId == -1)
        {
            if (debug) {  Debug.Log("OnPointerDown"); }
           
            if (OnTouchFingerDown != null)
            {
                OnTouchFingerDown(eventData);
            }
            touchData = eventData;
            GeneralGameController.instance.touching = true;
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (eventData.pointerId == 0 || eventData.pointerId == -1)
        {
     

            if (debug) { Debug.Log("OnPointerUp"); }

            if (OnTouchFingerUp != null)
            {
                OnTouchFingerUp(eventData);
            }
            touchData = null;
            GeneralGameController.instance.touching = false;
        }
    }
}
