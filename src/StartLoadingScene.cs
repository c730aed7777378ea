/*
 * Drives the startup screen. If the application identifier does not match AppID, it only fires
 * onFailLicenseCheck. Otherwise it shows one random tip, asks for GDPR consent and loads scene 1
 * in the background. The consent callback initializes analytics only when tracking is allowed, and
 * passes the choice on to ads, news and the store. Loading starts without waiting for that
 * callback.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using Noodle;
using Noodle.Gdpr.UI;

public class StartLoadingScene : MonoBehaviour
{
    public TextMeshProUGUI percentageTxt;
    public Image progressFill;
    int progress;
    public GameObject[] Tips;

    public UnityEvent onFailLicenseCheck;

    public string AppID = "com.hahahah.gamename";
    float minLoadingTime = 2f;

    float t = 0f;

    void Start()
    {
        if(Application.identifier != AppID)
        {
            FailLicenseCheck();
        }
        else
        {
            ShowRandomTips();
            GdprConsentPopupWindow.ShowIfRequired((bool trackingAllowed) => {
                if (trackingAllowed)
                {
                    NoodleSingleton<NoodleAnalytics>.Instance.InitializeAnalytics();
                }
                if (AdManager.instance != null)
                {
                    AdManager.instance.InitializeAds(trackingAllowed);
                }
                NoodleSingleton<NoodleNewsManager>.Instance.StartSession(trackingAllowed);
                NoodleSingleton<NoodleStore>.Instance.InitializeNoodleStore();
            });
            StartCoroutine(StartLoading());
        }
    }

    void FailLicenseCheck()
    {
        onFailLicenseCheck.Invoke();
    }
    void ShowRandomTips()
    {
        // Random.Range with int arguments excludes the upper bound, so exactly one tip index from
        // 0 to Length-1 is shown. With no tips the loop does nothing.
        int rand = Random.Range(0,Tips.Length);
        for(int i = 0; i < Tips.Length; i++)
        {
            if(i == rand)
            {
                Tips[i].SetActive(true);
            }
            else
            {
                Tips[i].SetActive(false);
            }
        }
    }

    IEnumerator StartLoading()
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(1);
        // Activation is held back so the scene switches only after both loading and the minimum
        // display time are done.
        operation.allowSceneActivation = false;

        t = 0f;
        while (!operation.isDone)
        {
            t+= Time.deltaTime;
            // Unity stops reporting progress at 0.9 while activation is held, so the value is
            // rescaled: 0.45 shows 50% and 0.9 shows 100%.
            progress = Mathf.RoundToInt(Mathf.Clamp01(operation.progress/0.9f) * 100);
            percentageTxt.text = progress + "%";

            
            if (progressFill != null)
            {
                progressFill.fillAmount = Mathf.Clamp01(operation.progress / 0.9f);
            }

            if (operation.progress >= 0.9f && t > minLoadingTime)
            {
                operation.allowSceneActivation = true;
            }
            yield return null;
        }
    }
    public void QuitGame()
    {
        Application.Quit();
    }
}
