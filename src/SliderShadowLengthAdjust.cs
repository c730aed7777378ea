/*
 * Stretches a shadow sprite's height in proportion to the parent slider's capsule collider length.
 * It runs in edit mode too and on demand from an Inspector button.
 */
using UnityEngine;
using Sirenix.OdinInspector;

[ExecuteInEditMode]
public class SliderShadowLengthAdjust : MonoBehaviour
{
    public float originalLength = 3.03f;
    public float originalWidth = 1.1f;
    public float originalHeight = 5.05f;
    void Awake()
    {
        SetLength();
    }


    [Button(ButtonSizes.Small)]
    public void SetLength()
    {
        var shadowSprite = GetComponent<SpriteRenderer>();
        CapsuleCollider2D sliderCollider = GetComponentInParent<SliderDot>().GetComponent<CapsuleCollider2D>();
        if(sliderCollider != null)
        {
            // Example: with the defaults, a collider height of 6.06 gives 5.05 * 6.06 / 3.03 =
            // 10.1.
            shadowSprite.size = new Vector2(originalWidth, originalHeight * sliderCollider.size.y / originalLength);
        }

    }
}
