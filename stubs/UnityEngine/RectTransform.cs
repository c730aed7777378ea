// Stand-in for Unity's RectTransform: a Transform with anchors, pivot and size, placed through its localPosition; nothing is drawn.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100f, 100f);

        // The rectangle in local space around the pivot; with stretched anchors it takes part of the parent's size.
        public Rect rect
        {
            get
            {
                Rect p = ParentRect();
                float w = sizeDelta.x + p.width * (anchorMax.x - anchorMin.x);
                float h = sizeDelta.y + p.height * (anchorMax.y - anchorMin.y);
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        // The pivot's position from the anchor point (the anchors lerped by the pivot) in the parent's rectangle.
        public Vector2 anchoredPosition
        {
            get
            {
                Vector2 reference = AnchorReference();
                Vector3 local = localPosition;
                return new Vector2(local.x - reference.x, local.y - reference.y);
            }
            set
            {
                Vector2 reference = AnchorReference();
                localPosition = new Vector3(value.x + reference.x, value.y + reference.y, localPosition.z);
            }
        }

        // Sets the size along one axis, keeping the anchors and the pivot's place.
        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            Rect p = ParentRect();
            if (axis == Axis.Horizontal)
            {
                sizeDelta = new Vector2(size - p.width * (anchorMax.x - anchorMin.x), sizeDelta.y);
            }
            else
            {
                sizeDelta = new Vector2(sizeDelta.x, size - p.height * (anchorMax.y - anchorMin.y));
            }
        }

        private Rect ParentRect()
        {
            RectTransform parentRect = parent as RectTransform;
            return parentRect != null ? parentRect.rect : new Rect(0, 0, 0, 0);
        }

        private Vector2 AnchorReference()
        {
            Rect p = ParentRect();
            float ax = anchorMin.x + (anchorMax.x - anchorMin.x) * pivot.x;
            float ay = anchorMin.y + (anchorMax.y - anchorMin.y) * pivot.y;
            return new Vector2(p.x + p.width * ax, p.y + p.height * ay);
        }
    }
}
