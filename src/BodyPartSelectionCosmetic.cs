/*
 * Shows the scroll list and label for the body part chosen in a child ScrollLockCustom panel and
 * hides all the others.
 */
using UnityEngine;
using KEngine;


public class BodyPartSelectionCosmetic : MonoBehaviour
{
    [System.Serializable]
    public struct ScrollSets
    {
        public GameObject text;
        public GameObject scroll;
        public CosmeticPart part;
    }
    public CosmeticController controller;

    public ScrollSets[] scrollSets;
    
    ScrollLockCustom panel;
    // Start is called before the first frame update
    void Start()
    {
        panel = GetComponentInChildren<ScrollLockCustom>();
    }

    public void SelectPart()
    {
        // The panel's button index picks the matching scrollSets entry and sets the controller's
        // selected part; if no entry matches, every set is hidden and the selection stays
        // unchanged.
        int currentPartIndex = panel.currentButtonIndex;

        for (int i=0;i<scrollSets.Length;i++)
        {
            if(i== currentPartIndex)
            {
                scrollSets[i].scroll.SetActive(true);
                scrollSets[i].text.SetActive(true);
                controller.selectedBodyPart = scrollSets[i].part;
            }
            else
            {
                scrollSets[i].scroll.SetActive(false); scrollSets[i].text.SetActive(false);

            }

            
        }
    }
}
