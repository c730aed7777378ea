/*
 * Turns a horizontal ScrollRect of child buttons into a snapping carousel. UpdateScroll pads the
 * layout so a child can sit centred, lets the layout and fitter arrange the active children for
 * one frame, then freezes them, measures the spacing and records the panel's start position. Once
 * waitForFrame is set, Update scales buttons by their distance from center, picks the nearest, and
 * lerps or snaps the panel to centre it, raising OnFocusChanged on each change.
 */
using Sirenix.OdinInspector;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class ScrollLockCustom : MonoBehaviour
{
    public bool debugMode;
    public int currentButtonIndex;
    /// <summary>
    /// Starts at -1 so the first Update with a focused button raises OnFocusChanged.
    /// </summary>
    private int previousButtonIndex = -1;
    [Header("References")]
    public RectTransform panel; //The panel with all buttons
    public RectTransform center; //The zone at which the botton are getting a focus
    public RectTransform mask;

    [Header("Scaling")]
    public float scaleBig; //Scale of the focus button
    public float scaleSmall; //Scale of the unfocus button
    /// <summary>
    /// Inverse of the distance over which scaling fades: 0.01 means buttons 100 or more units from
    /// center get scaleSmall.
    /// </summary>
    public float focusRange;

    public List<GameObject> bttn = new List<GameObject>();
    private float[] distance;
    #region Hiden variable
    private bool dragging = false;
    private float bttnDistance;
    private float ScrollingBarStart_Position;
    public float LerpSpeed = 0.1f;
    /// <summary>
    /// Compared with the ScrollRect velocity magnitude; above it, the panel keeps inertia instead
    /// of snapping.
    /// </summary>
    public float fastSwipeDetection = 1000f; //Specifics distance for speicific resolution
    private int targetLerp = -1;
    /// <summary>
    /// Stays false until the layout has been measured. It gates Update and stops OnEnable from
    /// rerunning setup.
    /// </summary>
    private bool waitForFrame;

    private ScrollRect scrollRect;
    #endregion
    public UnityEvent OnFocusChanged;
    
    HorizontalLayoutGroup layout;
    ContentSizeFitter fitter;

    void Start()
    {
        waitForFrame = false;

        layout = GetComponent<HorizontalLayoutGroup>();
        fitter = GetComponent<ContentSizeFitter>();
        scrollRect = GetComponent<ScrollRect>();

        // Layout and fitter are only on during the measuring frame, so the frozen child positions
        // match the spacing used in the position maths.
        layout.enabled = false;
        fitter.enabled = false;

    }

    private void OnEnable()
    {
        if (!waitForFrame)
        {
            StartCoroutine(DelayOnEnable());
        }
    }

    IEnumerator DelayOnEnable()
    {
        yield return new WaitForEndOfFrame();
        UpdateScroll();
        //Reload ScrollBar once more as sometimes when joined shows in the middle, for some reason 
        yield return new WaitForEndOfFrame();
        UpdateScroll();
    }

    void Update()
    {
        if (waitForFrame)
        {
            //Update the Scrollbar
            for (int i = 0; i < bttn.Count; i++)
            {
                distance[i] = Mathf.Abs(center.transform.position.x - bttn[i].transform.position.x);
            }
            //Get Min distance
            float minDistance = Mathf.Min(distance);

            for (int i = 0; i < bttn.Count; i++)
            {
                // On a tie the later button wins, since each match overwrites the index.
                if(minDistance == distance[i])
                {
                    currentButtonIndex = i;
                }
                float distanceLerp = Mathf.Abs(bttn[i].transform.position.x - center.position.x);
                // Maps distance to 0..1. With focusRange 0.01, scaleBig 1.2 and scaleSmall 0.8, a
                // button 50 away gets scale 1.0, and one 100 or more away gets 0.8.
                distanceLerp = Mathf.Clamp(distanceLerp, 0, 1/ focusRange) * focusRange;
                // A button at the centre gets scaleBig; one at full range gets scaleSmall.
                distanceLerp = scaleBig - (distanceLerp * (scaleBig - scaleSmall));
                Vector3 localScale = new Vector3(distanceLerp, distanceLerp, distanceLerp);

                if (bttn[i].transform.localScale != localScale)
                {
                    bttn[i].transform.localScale = localScale;
                }
            }

            // With no pending request, or once the requested button is nearest, the request is
            // cleared. The panel then settles on the nearest button, but only when not dragging
            // and not faster than fastSwipeDetection.
            if (targetLerp == -1 | targetLerp == currentButtonIndex)
            {
                targetLerp = -1; // reset
                //if not dragging and velocity of panel smaller then fastswipedetection, lerp to target
                if (!dragging && scrollRect.velocity.magnitude <= fastSwipeDetection)
                {
                    scrollRect.inertia = false;

                    // Targets are spaced by bttnDistance from the start position: with start 300
                    // and spacing 150, button 2 is centred at 0.
                    float calculatedPosition = ScrollingBarStart_Position - currentButtonIndex * bttnDistance;

                    if (minDistance >= 0.1f)
                    {
                        //Lerp
                        LerpToBttn(calculatedPosition);
                    }
                    else
                    {
                        panel.anchoredPosition = new Vector2(calculatedPosition, panel.anchoredPosition.y);
                    }
                }
                else
                {
                    //Swipe, so thats why inertia
                    scrollRect.inertia = true;
                }
            }
            else
            {
                // A pending request moves toward its button even while dragging, with inertia off
                // so the ScrollRect does not carry it further.
                scrollRect.inertia = false;
                float calculatedPosition = ScrollingBarStart_Position - targetLerp * bttnDistance;

                if (distance[targetLerp] >= 0.1f)
                {
                    //Lerp
                    LerpToBttn(calculatedPosition);
                }
                else
                {
                    panel.anchoredPosition = new Vector2(calculatedPosition, panel.anchoredPosition.y);
                }
            }

            if(currentButtonIndex != previousButtonIndex)
            {
                ChangedFocus(currentButtonIndex);
                previousButtonIndex = currentButtonIndex;
            }
        }
    }

    void ChangedFocus(int index)
    {
        if (debugMode)
        {
            Debug.Log("Scroll bar navigated to " + currentButtonIndex); 
        }

        OnFocusChanged.Invoke();
    }

    //Lerp to certain position
    void LerpToBttn(float position)
    {
        // Each call covers LerpSpeed of the remaining gap. With 0.1, going from 0 toward 100 gives
        // 10, then 19, so the step is per call, not scaled by time.
        float newX = Mathf.Lerp(panel.anchoredPosition.x, position, LerpSpeed);
        Vector2 newPosition = new Vector2(newX, panel.anchoredPosition.y);

        panel.anchoredPosition = newPosition;
    }

    //Lerp to Certain button
    public void LerpToButton(int buttonIndex)
    {
        float calculatedPosition = ScrollingBarStart_Position - buttonIndex * bttnDistance;
        LerpToBttn(calculatedPosition);
    }
    //Directly jump to certain button
    public void JumpToButton(int buttonIndex)
    {
        Debug.Log(buttonIndex);
        float calculatedPosition = ScrollingBarStart_Position - buttonIndex * bttnDistance;
        panel.anchoredPosition = new Vector2(calculatedPosition, panel.anchoredPosition.y);
    }

    /// <summary>
    /// dragging changes only here and in EndDrag, so both must be hooked to the drag begin and end
    /// for snapping to wait.
    /// </summary>
    public void StartDrag()
    {
        dragging = true;
    }

    public void EndDrag()
    {
        dragging = false;
    }

    IEnumerator WaitForFrame()
    {
        yield return new WaitForEndOfFrame();

        // Freezing here keeps the children where the layout placed them in the previous frame;
        // spacing is then read from the first two buttons, or 0 with fewer than two.
        layout.enabled = false;
        fitter.enabled = false;

        if (bttn.Count > 1)
        {
            bttnDistance = Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x);
        }
        else
        {
            bttnDistance = 0;
        }

        // With panel width 1000 and mask width 400, the anchored x becomes 500 minus 200, or 300,
        // and every target is measured from this value.
        panel.anchoredPosition = new Vector2((panel.rect.width / 2) - (mask.rect.width/2), panel.anchoredPosition.y);
        ScrollingBarStart_Position = panel.anchoredPosition.x;

        waitForFrame = true;
    }

    [Button(ButtonSizes.Small)]
    public void UpdateScroll()
    {
        if(this.isActiveAndEnabled)
        {
            StartCoroutine(DelayUpdateScroll());
        }
    }

    IEnumerator DelayUpdateScroll()
    {
        yield return new WaitForEndOfFrame();

        if (this.transform.childCount > 0)
        {
            //Give some padding
            int padding = Mathf.CeilToInt(Mathf.Abs(this.transform.parent.GetComponent<RectTransform>().rect.width - this.transform.GetChild(0).GetComponent<RectTransform>().rect.width) / 2);

            // Pads each side by half the width gap between parent and first child: a parent of 800
            // and a child of 200 give 300, so the first child can reach the centre.
            layout.padding.left = padding;
            layout.padding.right = padding;
            layout.enabled = true;
            fitter.enabled = true;

            AddChildToList();
            // Reallocated to the new button count, since Update indexes it per button.
            distance = new float[bttn.Count];

            if (bttn.Count > 1)
            {
                bttnDistance = Mathf.Abs(bttn[1].GetComponent<RectTransform>().anchoredPosition.x - bttn[0].GetComponent<RectTransform>().anchoredPosition.x);
            }
            else
            {
                bttnDistance = 0;
            }

            StartCoroutine(WaitForFrame());
        }
    }

    public virtual void AddChildToList()
    {
        bttn.Clear();
        foreach (Transform child in gameObject.transform)
        {
            if(child.gameObject.activeSelf)
            {
                bttn.Add(child.gameObject);
            }
        }
    }

    public void AddChild(GameObject GO, bool updateScroll)
    {
        GO.transform.SetParent(gameObject.transform);

        if(updateScroll)
        {
            UpdateScroll();
        }
    }

    public void DeleteAllItems()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            // Destroy is deferred to the end of the frame, so childCount does not shrink during
            // this loop and every child is visited.
            Destroy(transform.GetChild(i).gameObject);
        }
        bttn.Clear();
    }

    public void NextButton()
    {
        // Only records the request, and Update does the moving. At the last button nothing is
        // requested.
        if (currentButtonIndex < bttn.Count - 1)
            targetLerp = currentButtonIndex + 1;
    }

    public void PreviousButton()
    {
        // At the first button nothing is requested.
        if (currentButtonIndex > 0)
            targetLerp = currentButtonIndex - 1;
    }
}
