using UnityEngine;
using UnityEngine.Events;

public class GenericTrigger : MonoBehaviour
{
    public UnityEvent OnTrigger;

    private void OnTriggerEnter2D(Collider2D col2D)
    {
        // Fires only for objects tagged "Player", and only once: trigger callbacks still reach a
        // disabled script, so the check reads enabled.
        if (col2D.tag == "Player" && enabled)
        {
            OnTrigger.Invoke();
            enabled = false;
        }
    }
}
