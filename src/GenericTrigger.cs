using UnityEngine;
using UnityEngine.Events;

public class GenericTrigger : MonoBehaviour
{
    public UnityEvent OnTrigger;

    private void OnTriggerEnter2D(Collider2D col2D)
    {
        // Fires only for objects tagged "Player".
        if (col2D.tag == "Player")
        {
            OnTrigger.Invoke();
            // Disabling the script does not stop trigger callbacks, so this may fire again.
            enabled = false;
        }
    }
}
