/*
 * Holds a named integer counter and writes it into any number of legacy UI Text or TextMeshPro
 * labels, each wrapped in its own prefix and suffix strings. Labels change only when UpdateGUI is
 * called after count changes.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

[System.Serializable]
public class DynamicVariableInt
{
    [FoldoutGroup("$DynamicTitle", false)]
    public string name;
    [FoldoutGroup("$DynamicTitle", false)]
    public int count;
    [FoldoutGroup("$DynamicTitle", false)]
    public int value = 1;

    [FoldoutGroup("$DynamicTitle", false)]
    public TextBlock[] text;

    [System.Serializable]
    public class TextBlock
    {
        public string frontSymbols;
        public string backSymbols;

        public Text textGui;

        public TextMeshProUGUI textMeshProGui;
    }


    public void UpdateGUI()
    {
        for (int i = 0; i < text.Length; i++)
        {
            if (text[i].textGui != null)
            {
                // Only count is written. With frontSymbols "x" and empty backSymbols, a count of 3
                // shows "x3", and a block with both labels set updates both.
                text[i].textGui.text = text[i].frontSymbols + count + text[i].backSymbols;
            }

            //TMPro Integration
            if(text[i].textMeshProGui != null)
            {
                text[i].textMeshProGui.text = text[i].frontSymbols + count + text[i].backSymbols;
            }
        }
    }
}
