/*
 * Counts up elapsed time while started and writes whole seconds to whichever of the two text
 * fields is set.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class TimerScript : MonoBehaviour
{
    public Text timerText;
    public TextMeshProUGUI timerTxtTMP;
    private float timer;
    private bool startTimer;

    public void StartTimer(bool _start)
    {
        startTimer = _start;
    }

    private void Update()
    {
        if (startTimer)
        {
            timer += Time.deltaTime;
            // The cast truncates, so 2.9 seconds shows as 2s. StartTimer(false) pauses the count
            // without resetting it.
            int seconds = (int)timer;
            //set text
            if (timerText != null)
                timerText.text = seconds + "s";
            if (timerTxtTMP != null)
                timerTxtTMP.text = seconds + "s";
        }
    }
}
