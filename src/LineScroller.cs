using UnityEngine;

[RequireComponent(typeof(LineRenderer))]

public class LineScroller : MonoBehaviour
{

    LineRenderer LR;
    Vector2 offset;

    float scrollSpeed = 0.01f;

    // Start is called before the first frame update
    void Start()
    {
        LR = GetComponent<LineRenderer>();

    }

    private Vector2 scrollDirection = new Vector2(-1f, 0f);

    // Update is called once per frame
    void Update()
    {

        if (LR != null)
        {
            // The offset advances per frame, not per second: 0.01 per frame is 0.6 per second at
            // 60 fps.
            offset += scrollDirection * scrollSpeed;
            LR.materials[0].SetTextureOffset("_MainTex", offset);
        }
    }
}
