/*
 * Drives a horizontal ScrollRect carousel. Items are scaled by their distance from a fixed x, the
 * view eases to the nearest item's normalized position, and a focus change is reported when the
 * nearest item changes. Init must run before the component is enabled with items, because the
 * position table built after OnEnable reads the layout and offsets that Init caches. OnDrag and
 * DragEnd toggle a flag that suspends snapping.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollController : MonoBehaviour
{
    /// <summary>
    /// When true, the list is rebuilt from scrollContent's existing children on each enable; when
    /// false, Awake destroys those children and items come only through AddContent.
    /// </summary>
    public bool getContentChild;
    public ScrollRect scrollRect;
    public Transform scrollContent;
    private bool isDraging;

    #region ScrollController

    public List<Transform> objList = new List<Transform>();
    private bool LerpH = true;
    private float targetH;
    private bool snapInH = true;
    #endregion

    #region Event

    private float startoffset, enlargeOffset;
    [Range(0, 1)]
    public float focusRange;
    public float scaleBig, scaleSmall;

    private RectTransform contentRect;
    private HorizontalLayoutGroup layout;

    /// <summary>
    /// Normalized scroll position of each item, in objList order, used as the snap targets.
    /// </summary>
    private float[] points;
    private float itemWidth;
    private int previousItemIndex;

    #endregion

    private void Awake()
    {
        if (!getContentChild)
        {
            objList.Clear();
            for (int i = 0; i < scrollContent.childCount; i++)
            {
                // Destroy is deferred to the end of the frame, so childCount stays fixed and the
                // index loop reaches every child.
                Destroy(scrollContent.GetChild(i).gameObject);
            }
        }
    }

    public void Init()
    {
        contentRect = scrollContent.GetComponent<RectTransform>();
        layout = scrollContent.GetComponent<HorizontalLayoutGroup>();
        // Half the viewport width, used to map item positions to normalized positions;
        // enlargeOffset below is the world x at which an item reaches scaleBig.
        startoffset = scrollRect.gameObject.GetComponent<RectTransform>().rect.width * 0.5f;
        enlargeOffset = scrollRect.transform.position.x;
    }

    void OnEnable()
    {
        StartCoroutine(DelayOnEnable());
    }

    IEnumerator DelayOnEnable()
    {
        // Waiting to the end of the frame lets the layout group place the children before their
        // localPosition is read.
        yield return new WaitForEndOfFrame();

        if (getContentChild)
        {
            objList.Clear();
            for (int i = 0; i < scrollContent.childCount; i++)
            {
                objList.Add(scrollContent.GetChild(i));
            }
        }

        if (objList.Count > 0)
        {
            points = new float[objList.Count];
            float contentWidth = FindContentWidth();
            for (int i = 0; i < objList.Count; i++)
            {
                // Example: a viewport 600 wide gives startoffset 300; with content 1500 wide, an
                // item at local x 750 maps to (750 − 300) / (1500 − 600) = 0.5. Content no wider
                // than the viewport makes the divisor zero or negative.
                points[i] = (objList[i].localPosition.x - startoffset) / (contentWidth - (startoffset * 2));
            }
        }
        else
        {
            points = new float[1];
            points[0] = 0;
        }

    }

    void FixedUpdate()
    {
        Transform closestObject = null;
        float maxScale = 0;
        foreach (Transform obj in objList)
        {
            float offsetValue = Mathf.Abs(obj.position.x - enlargeOffset);
            // Example with focusRange 0.005, scaleBig 1.2 and scaleSmall 0.8: an item 100 units
            // from the focus x gets 0.5, so its scale is 1.2 − 0.5 × 0.4 = 1.0; at 200 units or
            // more it bottoms out at 0.8.
            offsetValue = Mathf.Clamp(offsetValue, 0, 1f / focusRange) * focusRange;
            float value = scaleBig - offsetValue * (scaleBig - scaleSmall);

            if (value > maxScale)
            {
                closestObject = obj;
                maxScale = value;
            }

            Vector3 tempScale = new Vector3(value, value, value);
            if (obj.localScale != tempScale)
            {
                obj.localScale = tempScale;
            }
        }

        int itemIndex = FindNearest(scrollRect.horizontalNormalizedPosition, points);
        //chekcing for events
        {
            // A change onto index 0 is never reported, and the stored index updates every step
            // either way.
            if (previousItemIndex != itemIndex && itemIndex != 0)
            {
                onFocusChanged(itemIndex);
            }
            previousItemIndex = itemIndex;
        }
    }

    void Update()
    {
        if (LerpH)
        {
            // Mathf.Lerp clamps its factor to 1. With elasticity 0.1 at 60 frames per second the
            // factor is about 0.17 per frame; from elasticity 0.6 up it jumps straight to the
            // target.
            scrollRect.horizontalNormalizedPosition = Mathf.Lerp(scrollRect.horizontalNormalizedPosition, targetH, 100 * scrollRect.elasticity * Time.deltaTime);
            if (Mathf.Approximately(scrollRect.horizontalNormalizedPosition, targetH))
            {
                LerpH = false;
            }
        }

        if (!isDraging && points != null)
        {
            // Below speed 100, or at either end, the view snaps: the target is set, easing starts
            // and velocity is zeroed.
            if (scrollRect.velocity.magnitude <= 100 || scrollRect.horizontalNormalizedPosition <= 0 || scrollRect.horizontalNormalizedPosition >= 0.99f)
            {
                if (scrollRect.horizontal && snapInH)
                {
                    targetH = points[FindNearest(scrollRect.horizontalNormalizedPosition, points)];
                    LerpH = true;
                    scrollRect.velocity = Vector2.zero;
                }
            }
            else if (scrollRect.velocity.magnitude <= 1200)
            {
                // Between speeds 100 and 1200 the target is tracked and inertia stops only within
                // 0.005 of it; above 1200 the scroll coasts.
                if (scrollRect.horizontal && snapInH)
                {
                    targetH = points[FindNearest(scrollRect.horizontalNormalizedPosition, points)];
                    if (Mathf.Abs(scrollRect.horizontalNormalizedPosition - targetH) <= 0.005f)
                    {
                        scrollRect.velocity = Vector2.zero;
                    }
                }

            }
        }
    }

    public void onFocusChanged(int index)
    {

        Debug.Log(index);
    }

    public void DragEnd()
    {
        isDraging = false;
    }

    public void OnDrag()
    {
        isDraging = true;
        LerpH = false;
    }

    /// <summary>
    /// The strict less-than keeps the first of equally near points; null or empty input returns 0.
    /// </summary>
    protected int FindNearest(float f, float[] array)
    {
        float distance = Mathf.Infinity;
        int output = 0;
        if (array != null && array.Length > 0)
        {
            for (int index = 0; index < array.Length; index++)
            {
                if (Mathf.Abs(array[index] - f) < distance)
                {
                    distance = Mathf.Abs(array[index] - f);
                    output = index;
                }
            }
        }
        return output;
    }

    /// <summary>
    /// Sums each item's width plus one spacing, and the layout's left and right padding. Example:
    /// three items 300 wide with spacing 20 and no padding give 960. The content rect is resized to
    /// that width.
    /// </summary>
    public float FindContentWidth()
    {
        float contentWidth = 0;
        float paddingLeft = layout.padding.left;
        float paddingRight = layout.padding.right;
        float spacing = layout.spacing;
        for (int i = 0; i < objList.Count; i++)
        {
            itemWidth = objList[i].GetComponent<RectTransform>().rect.width;
            contentWidth = contentWidth + itemWidth + spacing;
        }

        contentWidth = contentWidth + paddingLeft + paddingRight;
        contentRect.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, contentWidth);
        return contentWidth;
    }
    /// <summary>
    /// The new item is scaled from the next FixedUpdate, but points is not rebuilt until the next
    /// enable, so the view cannot snap to it before then.
    /// </summary>
    public GameObject AddContent(GameObject item)
    {

        if (item != null)
        {
            GameObject obj = Instantiate(item, scrollContent);
            objList.Add(obj.transform);
            return obj;
        }

        return null;
    }
}
