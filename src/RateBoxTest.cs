/*
 * Button handlers that ask RateBox to show its prompt, normally or forced.
 */
using PaperPlaneTools;
using UnityEngine;

public class RateBoxTest : MonoBehaviour
{
    public void OnButtonShow()
    {
        RateBox.Instance.Show();
    }

    public void OnButtonForceShow()
    {
        RateBox.Instance.ForceShow();
    }

}
