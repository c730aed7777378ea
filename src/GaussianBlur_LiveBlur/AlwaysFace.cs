/*
 * Turns this object to face Target, snapping at Start and then, unless JustOnStart is set, easing
 * toward it each physics step.
 */
using UnityEngine;

namespace GaussianBlur_LiveBlur
{
    public class AlwaysFace : MonoBehaviour
    {
        public GameObject Target;
        public float Speed;
        public bool JustOnStart;
        // Use this for initialization
        void Start()
        {
            Vector3 direction = Target.transform.position - transform.position;
            Quaternion toRotation = Quaternion.LookRotation(direction);
            gameObject.transform.rotation = toRotation;
        }

        // Update is called once per frame
        void FixedUpdate()
        {
            if (!JustOnStart)
            {
                if (Target != null)
                {
                    Vector3 direction = Target.transform.position - transform.position;
                    Quaternion toRotation = Quaternion.LookRotation(direction);
                    // The fraction Speed * deltaTime applies to the remaining angle, e.g. Speed 5
                    // over a 0.02 s step covers 10%, so turning slows as it nears the target.
                    gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, toRotation, Speed * Time.deltaTime);
                }
            }
        }
    }
}
