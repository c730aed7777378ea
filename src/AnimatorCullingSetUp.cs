/*
 * Adds an editor button that finds every Animator under this object and sets each one to always
 * animate, even when offscreen.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class AnimatorCullingSetUp : MonoBehaviour
{
    Animator[] animators;
    [Button(ButtonSizes.Small)]
    public void SetAnimatorsCulling()
    {
        // Passing true also collects Animators on inactive children.
        animators = GetComponentsInChildren<Animator>(true);
        for (int a=0;a<animators.Length;a++)
        {
            animators[a].cullingMode = AnimatorCullingMode.AlwaysAnimate;
        }
    }
}
