/*
 * Streams a board's dots in and out of the scene according to how far they are from the player.
 * BoardInfo holds the serialized DotInfo entries. Once a second, while the board sits in a
 * vertical band around the player, CheckDotCoroutine asks FetchDot for a pooled Dot for each near
 * entry and asks HideDot to release each far one. Each entry's dot field holds its live object,
 * and dotsList mirrors that live set. ClearDots releases every live dot when the board is disabled
 * or destroyed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class DotsBoard : MonoBehaviour
{
    [HeaderAttribute("Color array is for showing Gizmos in editor")]
    [ColorPaletteAttribute()]
    public Color[] colorArray;
    public GameObject dotPrefab;
    [HideInInspector]
    public BoardInfo boardinfo;
    [HeaderAttribute("Setting")]
    public int numEntrances = 1;
    public int numExits = 1;

    /// <summary>
    /// The gap between 4 and 4.5 means a dot at a distance in between keeps its current state, so
    /// one hovering near the edge does not toggle every check.
    /// </summary>
    private float distanceToDisable = 4.5f;
    private float distanceToEnable = 4f;
    [HideInInspector]
    public List<GameObject> dotsList = new List<GameObject>();
    [HideInInspector]
    public int thisLevelID;
    [HideInInspector]
    public BoardLoader loader;
    [HideInInspector]
    public int timeToRemove;

    BoardInfo boardinfoHideSave;
   
    bool started = false;

    [System.Serializable]
    public class BoardInfo
    {
        public DotInfo[] dots;
        
        public BoardInfo()
        {

        }
    }
    [System.Serializable]
    public class DotInfo
    {
        
        public bool isSlider;
        public int colorID;
        public int lifetime;
        public bool giveRandomColorOnStart;
        public Color[] ignoredColors;
        public Vector3 pos;
        public Quaternion rot;
        /// <summary>
        /// When true, pos is an offset added to the board's position; when false, pos is used as a
        /// world position.
        /// </summary>
        public bool convertedLocalPos;
        /// <summary>
        /// Live pooled dot for this entry, or null while it is not fetched; FetchDot and HideDot
        /// key off this null check.
        /// </summary>
        public GameObject dot;
        public DotInfo()
        {

        }
    }
    private void Start()
    {   
        // On first activation OnEnable runs before Start, so the check loop starts only on later
        // re-enables once this flag is set.
        started = true;
    }
    private void OnEnable()
    {
        if(started)
        StartCoroutine(CheckDotCoroutine());
    }
    public IEnumerator CheckDotCoroutine()
    {
        if (GameController.instance != null)
            if (GameController.instance.body != null)
            {
                float dist;
                Vector3 playerPos = GameController.instance.body.transform.position;
                // The band reaches 5 units above the player and 15 below. Example: player at y=10
                // and board at y=12 is checked; a board at y=-8 is 18 below and is left alone; a
                // board at y=-15 is 25 below and gets deactivated.
                if ((transform.position.y > playerPos.y && transform.position.y - playerPos.y < 5) ||
                    (transform.position.y < playerPos.y && (playerPos.y - transform.position.y) < 15))
                {
                    for (int i = 0; i < boardinfo.dots.Length; i++)
                    {
                        if (boardinfo.dots[i].convertedLocalPos) {
                            dist = Vector3.Distance(playerPos, boardinfo.dots[i].pos + transform.position);
                        }
                        else {
                            dist = Vector3.Distance(playerPos, boardinfo.dots[i].pos);
                        }

                        if (dist > distanceToDisable) {
                            HideDot(i);
                        }
                        else if (dist < distanceToEnable)
                        {
                            FetchDot(i);
                        }
                    }
                    
                }
                else if ((playerPos.y - transform.position.y) > 20)
                {
                    // Deactivating triggers OnDisable, which clears the dots, and stops this
                    // coroutine.
                    gameObject.SetActive(false);
                }

            }
        
        yield return new WaitForSeconds(1);
        // Each pass starts a fresh coroutine after the one-second wait, so the check repeats for
        // as long as the object stays active.
        StartCoroutine(CheckDotCoroutine());
    }
    private void Awake()
    {
        dotsList.Clear();
    }

    private void OnDisable()
    {
        ClearDots();
    }
    private void OnDestroy()
    {
        ClearDots();
    }
    public void FetchDot(int i)
    {
        // Only fetches when no dot is live for the entry, and never for sliders, which are handled
        // by UpdateSlidersTime.
        if (boardinfo.dots[i].dot == null)
            if (!boardinfo.dots[i].isSlider)
            {
                Dot dot = ObjectPooler.SharedInstance.GetPooledObject(0).GetComponent<Dot>();
                dot.colorID = boardinfo.dots[i].colorID;
                dot.lifetime = CalculateDotsTimer(boardinfo.dots[i].lifetime, timeToRemove);
                dot.giveRandomColorOnStart = boardinfo.dots[i].giveRandomColorOnStart;
                dot.ignoreTheseColorsOnRandom = boardinfo.dots[i].ignoredColors;
                
                if (boardinfo.dots[i].convertedLocalPos) {
                    dot.transform.position = boardinfo.dots[i].pos + transform.position;
                }
                else {
                    dot.transform.position = boardinfo.dots[i].pos;
                }
                dot.transform.rotation = boardinfo.dots[i].rot;
                // Activated and positioned before Init, then linked back into the entry so HideDot
                // and ClearDots can find it.
                dot.gameObject.SetActive(true);
                dot.Init();
                boardinfo.dots[i].dot = dot.gameObject;
                dotsList.Add(dot.gameObject);
            }
    }
    public void HideDot(int i)
    {
        if (boardinfo.dots[i].dot != null)
        {
            boardinfo.dots[i].dot.SetActive(false);
            dotsList.Remove(boardinfo.dots[i].dot);
            boardinfo.dots[i].dot = null;
        }
    }
    public void ClearDots()
    {
        // Requires boardinfo and its dots array to be set; unlike HideDot, this leaves the entries
        // with null dots and empties dotsList in one step.
        for (int i = 0; i < boardinfo.dots.Length; i++)
        {
            if (boardinfo.dots[i].dot != null)
            {
                boardinfo.dots[i].dot.SetActive(false);
                boardinfo.dots[i].dot = null;
            }
        }
        dotsList.Clear();
    }
    int CalculateDotsTimer(int _dotTime, int _timeRemove)
    {
        int dotTime = _dotTime;
        // Example: lifetime 10 minus 5 gives 5; lifetime 7 minus 5 leaves 2, which is not above 2,
        // so 2 is used; lifetime 6 minus 5 also gives 2.
        if (dotTime - _timeRemove > 2)
        {
            dotTime -= _timeRemove;
        }
        else {
            dotTime = 2;
        }
        return dotTime;
    }
    public void UpdateSlidersTime()
    {

        
        List<SliderDot> sliders = new List<SliderDot>();
        // Passing true includes inactive children. The reduction applies to each slider's current
        // lifetime, so each call subtracts timeToRemove again.
        foreach (SliderDot slider in transform.GetComponentsInChildren<SliderDot>(true))
        {
            sliders.Add(slider);
             
        }
        for (int i = 0; i < sliders.Count; i++)
        {
            sliders[i].lifetime = CalculateDotsTimer(sliders[i].lifetime,timeToRemove);
        }
        
    }
    public void UpdatePoseDetection()
    {
        // Without the includeInactive flag, only pose detectors on active children are notified.
        PoseDetection[] poses = GetComponentsInChildren<PoseDetection>();
        if (poses != null) { foreach (PoseDetection pose in poses) {
                pose.OnBoardEnabled();
            } }
    }
}
