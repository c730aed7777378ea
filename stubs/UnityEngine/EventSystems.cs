// Stand-in for Unity's EventSystem over a full-screen raycast target: the host's pointer commands
// build one PointerEventData per touch and call the pointer handlers of active objects.
using System.Linq;

namespace UnityEngine.EventSystems
{
    /// <summary>
    /// Down and Up reach every active, enabled handler with no hit test, and Drag only updates the
    /// shared event data and Input, so no drag handler is ever called and pointerPress stays null,
    /// unlike Unity's EventSystem, which sends drag events and sets pointerPress.
    /// </summary>
    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public int pointerId;
        public Vector2 position;
        public Vector2 pressPosition;
        public Vector2 delta;
        public GameObject pointerPress;
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public static class Touches
    {
        static PointerEventData current;

        static T[] Handlers<T>() => Object.FindObjectsOfType<MonoBehaviour>().Where(m => m.isActiveAndEnabled).OfType<T>().ToArray();

        public static void Down(Vector2 screenPosition)
        {
            current = new PointerEventData { pointerId = 0, position = screenPosition, pressPosition = screenPosition };
            Input.Pointer(true, screenPosition);
            foreach (IPointerDownHandler h in Handlers<IPointerDownHandler>())
            {
                h.OnPointerDown(current);
            }
        }

        public static void Drag(Vector2 screenPosition)
        {
            if (current == null)
            {
                return;
            }
            current.delta = screenPosition - current.position;
            current.position = screenPosition;
            Input.Move(screenPosition);
        }

        public static void Up(Vector2 screenPosition)
        {
            if (current == null)
            {
                return;
            }
            current.position = screenPosition;
            Input.Pointer(false, screenPosition);
            PointerEventData data = current;
            current = null;
            foreach (IPointerUpHandler h in Handlers<IPointerUpHandler>())
            {
                h.OnPointerUp(data);
            }
        }
    }
}
