/*
 * Keeps one marker object alive across scene loads and moves it to the pointer while the primary
 * mouse button is held. Awake keeps a single instance: a second copy destroys itself, and the
 * first hides CenterPoint and caches its hide controller. On release the marker is not deactivated
 * directly but handed to that controller's CallAllChildHide.
 */
using UnityEngine;
using UnityEngine.Events;

public class FingerDisplay : MonoBehaviour
{ 
    //Detect the finger and show a magnifier when hold only
    //handled outside of the level map scene so we only write this once

    public GameObject CenterPoint;

    public static FingerDisplay instance;

    UI_Controller_Hide_All hideAllScript;

    public bool use = true;


    void Awake()
    {
        if (instance != null)
        {
            Destroy(gameObject);
        }
        else
        {
            DontDestroyOnLoad(gameObject);
            instance = this;

            CenterPoint.SetActive(false);
            hideAllScript = CenterPoint.GetComponent<UI_Controller_Hide_All>();
        }

    }

    void Update()
    {
        if (CenterPoint != null)
        {
            if (use)
            {
                if (Input.GetMouseButton(0))
                {
                    CenterPoint.SetActive(true);
                    CenterPoint.transform.position = Input.mousePosition;

                }
                else if (Input.GetMouseButtonUp(0))
                {
                    hideAllScript.CallAllChildHide();                    
                }
            }
            else
            {
                // With use off, the marker is forced hidden every frame, whatever the mouse does.
                CenterPoint.SetActive(false);
            }
        }
    }
}
