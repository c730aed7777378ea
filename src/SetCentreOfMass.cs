/*
 * Pins the Rigidbody2D's centre of mass to its origin, inertia one.
 */
using UnityEngine;

public class SetCentreOfMass : MonoBehaviour
{    
    void Start()
    {
        Rigidbody2D rb = GetComponent<Rigidbody2D>();
        rb.centerOfMass = Vector2.zero;
        rb.inertia = 1f;
    }
    
}
