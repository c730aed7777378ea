// Stand-in for Unity's UI layout and scrolling: a horizontal layout group that places its children each frame, a content size fitter and a scroll rect; nothing is drawn.
using System;
using UnityEngine.Events;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ContentSizeFitter : MonoBehaviour
    {
        public enum FitMode
        {
            Unconstrained,
            MinSize,
            PreferredSize
        }

        public FitMode horizontalFit = FitMode.Unconstrained;
        public FitMode verticalFit = FitMode.Unconstrained;
    }

    // Each frame while enabled: sizes its object to the children if an enabled ContentSizeFitter asks for it, then lines up the
    // active children left to right from the top-left corner, padding.left, then each child's width plus spacing.
    [RequireComponent(typeof(RectTransform))]
    public class HorizontalLayoutGroup : MonoBehaviour
    {
        public RectOffset padding = new RectOffset();
        public float spacing;

        private void LateUpdate()
        {
            RectTransform rt = transform as RectTransform;
            if (rt == null)
            {
                return;
            }

            float preferredWidth = padding.left + padding.right;
            float preferredHeight = 0;
            int count = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform child = transform.GetChild(i) as RectTransform;
                if (child != null && child.gameObject.activeSelf)
                {
                    Rect r = child.rect;
                    preferredWidth += r.width + (count > 0 ? spacing : 0);
                    preferredHeight = Mathf.Max(preferredHeight, r.height);
                    count++;
                }
            }
            preferredHeight += padding.top + padding.bottom;

            ContentSizeFitter fitter = GetComponent<ContentSizeFitter>();
            if (fitter != null && fitter.enabled)
            {
                if (fitter.horizontalFit == ContentSizeFitter.FitMode.PreferredSize)
                {
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, preferredWidth);
                }
                if (fitter.verticalFit == ContentSizeFitter.FitMode.PreferredSize)
                {
                    rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, preferredHeight);
                }
            }

            Rect area = rt.rect;
            float x = area.x + padding.left;
            float top = area.y + area.height - padding.top;
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform child = transform.GetChild(i) as RectTransform;
                if (child != null && child.gameObject.activeSelf)
                {
                    Rect r = child.rect;
                    child.localPosition = new Vector3(x + r.width * child.pivot.x, top - r.height * (1 - child.pivot.y), child.localPosition.z);
                    x += r.width + spacing;
                }
            }
        }
    }

    // Scrolls by moving its content under the viewport (its own rect when no viewport is set); the normalized positions run
    // from 0 (content's left or bottom edge at the viewport's) to 1 (right or top edges together).
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true;
        public bool inertia = true;
        public float elasticity = 0.1f;
        public Vector2 velocity;

        public float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
            set { SetNormalizedPosition(value, 0); }
        }

        private float GetNormalizedPosition(int axis)
        {
            RectTransform view = viewport != null ? viewport : transform as RectTransform;
            if (content == null || view == null)
            {
                return 0;
            }
            float viewMin, viewSize, contentMin, contentSize;
            Bounds(view, axis, out viewMin, out viewSize);
            Bounds(content, axis, out contentMin, out contentSize);
            if (contentSize <= viewSize)
            {
                return viewMin > contentMin ? 1 : 0;
            }
            return (viewMin - contentMin) / (contentSize - viewSize);
        }

        private void SetNormalizedPosition(float value, int axis)
        {
            RectTransform view = viewport != null ? viewport : transform as RectTransform;
            if (content == null || view == null)
            {
                return;
            }
            float viewMin, viewSize, contentMin, contentSize;
            Bounds(view, axis, out viewMin, out viewSize);
            Bounds(content, axis, out contentMin, out contentSize);
            float shift = viewMin - value * (contentSize - viewSize) - contentMin;
            Vector3 local = content.localPosition;
            content.localPosition = axis == 0 ? new Vector3(local.x + shift, local.y, local.z) : new Vector3(local.x, local.y + shift, local.z);
        }

        // A rect's lower edge in world space along one axis, and its size (scale and rotation are not applied).
        private static void Bounds(RectTransform rt, int axis, out float min, out float size)
        {
            Rect r = rt.rect;
            Vector3 p = rt.position;
            min = axis == 0 ? p.x + r.x : p.y + r.y;
            size = axis == 0 ? r.width : r.height;
        }
    }
}
