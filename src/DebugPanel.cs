/*
 * Opens a hidden debug panel after the button is tapped ClickHowManyTimesToOpen times within a
 * time window. The first tap starts a countdown and every tap extends it by half a second. The tap
 * count resets when time runs out or the target is reached.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DebugPanel : MonoBehaviour
{
    public bool use=true;

    public float withinHowManySeconds=5;
    public int ClickHowManyTimesToOpen=10;

    public GameObject button;
    public GameObject panel;

    float timeLeft=5;
    int count=0;
    bool doingCountDown=false;

    void Update()
    {
        if (use)
        {
            button.SetActive(true);
        }
        else
        {
            button.SetActive(false);
        }
    }
    public void ButtonOpen()
    {
        if (use)
        {
            count+=1;
            if (doingCountDown==false)
            {
                StartCoroutine(CountDown());
            }
            // StartCoroutine runs to the first yield, so timeLeft is reset before this line; with
            // defaults the first tap leaves 5.5 s.
            timeLeft+=0.5f;
            if (count>=ClickHowManyTimesToOpen)
            {
                panel.SetActive(true);
            }
        }
    }
    IEnumerator CountDown()
    {
        timeLeft=withinHowManySeconds;
        doingCountDown=true;
        while(timeLeft>0 && count <ClickHowManyTimesToOpen)
        {
            timeLeft-=Time.unscaledDeltaTime;
            yield return new WaitForEndOfFrame();
        }
        count=0;
        doingCountDown=false;
    }

    public void UseFinger(bool on)
    {
        FingerDisplay.instance.use=on;
    }
}
