using System.Collections;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Shows a UI element by scaling it up from nothing and hides it by scaling it down, in unscaled
/// time so it also runs while the game is paused. onShow and onHide are raised when the scaling
/// is done; after hiding, onHideAction says what becomes of the object.
/// </summary>
public class UIController : MonoBehaviour
{
    public enum OnHideAction { None, Disable, Destroy }

    public OnHideAction onHideAction = OnHideAction.Disable;
    public float duration = 0.2f;

    public UnityEvent onShow;
    public UnityEvent onHide;

    Vector3 shownScale;

    void Awake()
    {
        shownScale = transform.localScale;
    }

    public void Show()
    {
        gameObject.SetActive(true);
        if (!gameObject.activeInHierarchy)
        {
            onShow.Invoke();
            return;
        }
        StopAllCoroutines();
        StartCoroutine(Scale(Vector3.zero, shownScale, false));
    }

    public void Hide()
    {
        // An object that is not active in the hierarchy cannot run a coroutine, so it is hidden
        // at once.
        if (!gameObject.activeInHierarchy)
        {
            FinishHide();
            return;
        }
        StopAllCoroutines();
        StartCoroutine(Scale(transform.localScale, Vector3.zero, true));
    }

    IEnumerator Scale(Vector3 from, Vector3 to, bool hiding)
    {
        float t = 0;
        while (t < duration)
        {
            transform.localScale = Vector3.Lerp(from, to, t / duration);
            yield return null;
            t += Time.unscaledDeltaTime;
        }
        transform.localScale = to;

        if (hiding)
        {
            FinishHide();
        }
        else
        {
            onShow.Invoke();
        }
    }

    void FinishHide()
    {
        onHide.Invoke();

        if (onHideAction == OnHideAction.Disable)
        {
            gameObject.SetActive(false);
        }
        else if (onHideAction == OnHideAction.Destroy)
        {
            Destroy(gameObject);
        }
    }
}
