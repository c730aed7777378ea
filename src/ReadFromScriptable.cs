/*
 * Mirrors a ScriptableInt into a TextMeshProUGUI on the same object, or else into a legacy Text,
 * every frame. It fires onValueChanged whenever the value differs from the one seen last.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.Events;

public class ReadFromScriptable : MonoBehaviour
{
    
    public ScriptableInt value;
    TextMeshProUGUI txtTM;
    Text txt;
    public UnityEvent onValueChanged;

    int lastValue;

    void Start()
    {
        txtTM = GetComponent<TextMeshProUGUI>();
        txt = GetComponent<Text>();

    }

    // Update is called once per frame
    void Update()
    {
        if (value != null)
        { 
            if (txtTM != null)
            {

                // this could potentially generate garbage...
                txtTM.text = value.value.ToString();
            }
            else if (txt != null)
            {

                // this could potentially generate garbage...
                txt.text = value.value.ToString();
            }

            // lastValue starts at 0, so a value that is already nonzero fires onValueChanged on
            // the first Update, while a value of 0 does not.
            if (lastValue != value.value)
            { 
                onValueChanged.Invoke();
                lastValue = value.value;
            }
        }
    }
}
