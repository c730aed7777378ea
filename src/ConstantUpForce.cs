/*
 * Pushes a 2D rigidbody sideways relative to the line from root to toe while the player is
 * touching, either when grabbing is set or when the toe's FollowTarget pin is enabled.
 */
using UnityEngine;

public class ConstantUpForce : MonoBehaviour
{
	public bool grabbing;
    Rigidbody2D RB;
    public float force;
    public Transform toe, root;
    public bool revert;
    private FollowTarget followScript;
    private Vector2 dir;

    void Start()
    {
        RB = GetComponent<Rigidbody2D>();
        followScript = toe.GetComponent<FollowTarget>();
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + new Vector3(dir.x, dir.y, 0));
    }

    void FixedUpdate()
    {
		if (GeneralGameController.instance != null && GeneralGameController.instance.touching)
		{
            dir = (toe.position - root.position).normalized;
            // Rotates 90° counterclockwise: a root-to-toe direction of (1, 0) becomes (0, 1), and
            // revert flips it to (0, -1).
            dir = new Vector2(-dir.y, dir.x);
            if (revert)
            {
                dir = dir * -1;
            }

			if (grabbing)
			{
                RB.AddForce(dir * force, ForceMode2D.Force);
            }
			else if(followScript != null && followScript.pin.enabled)
            {
                RB.AddForce(dir * force, ForceMode2D.Force);
            }
        }		
    }
}
