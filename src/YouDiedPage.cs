/*
 * Runs the revive countdown shown after the player dies. On enable it subscribes to the ad reward
 * callback and restarts the timer from timerDuration. Update drains the timer in unscaled time, so
 * it keeps running when the time scale is zero, and fills the bar with the fraction left. When
 * time runs out, TimesUp ends the game. Before that the player can revive by spending revivePrice
 * coins or by watching a rewarded ad, or straight away when ads are turned off.
 */
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class YouDiedPage : MonoBehaviour
{

    public float timerDuration = 5f;
    public int revivePrice = 300;
    
    
    private float currentTime = 0f;
    private bool countingDown = true;
      
    
    [Header("reference")]
    public TextMeshProUGUI priceTag;
    public Image timerBar;
    public Currency bank;
    public GameObject shop;
    public Text debugText;
    
    
    private bool playingAd = false;
    
    [FoldoutGroup("Callback events")]
    public UnityEvent onReset;
    [FoldoutGroup("Callback events")]
    public UnityEvent onRevived;
    [FoldoutGroup("Callback events")]
    public UnityEvent onPurchaseSucceeded;
    [FoldoutGroup("Callback events")]
    public UnityEvent onPurchaseFailed;
    [FoldoutGroup("Callback events")]
    public UnityEvent onRewardAdIncomplete;
    [FoldoutGroup("Callback events")]
    public UnityEvent onRewardAdCompleted;
    [FoldoutGroup("Callback events")]
    public UnityEvent onTimesUp;
    
    
    void OnEnable()
    {
        AdManager.OnIncentivizedCallBack += AdManager_OnIncentivizedCallBack;
        currentTime = timerDuration;
        countingDown = true;
        playingAd = false;
        priceTag.text = revivePrice.ToString();

        // Revive lowers allowRevive by one. From 2, one revive leaves it at 1, so the next enable
        // does not raise onReset.
        if (GameController.instance.allowRevive == 2)
        {
            onReset.Invoke();
        }
    }


    void OnDisable()
    {
        countingDown = false;
           
        // Matches the subscription in OnEnable, so a disabled page ignores ad callbacks.
        AdManager.OnIncentivizedCallBack -= AdManager_OnIncentivizedCallBack; 
    }

    private void Update()
    {
        if (countingDown)
        {
            // Unscaled time keeps the countdown moving even while the game is paused through the
            // time scale.
            currentTime -= Time.unscaledDeltaTime;
            if (currentTime < 0)
            {
                currentTime = 0;
                countingDown = false;
                TimesUp();
            }
            // With timerDuration 5 and 2 seconds left, the bar is 0.4 full; at zero it is empty.
            timerBar.fillAmount = currentTime / timerDuration;
        }

        // This is checked every frame, so the timer pauses while the shop is open or an ad plays,
        // and resumes once both are clear, unless the time is already up.
        if (!shop.activeSelf && !playingAd && currentTime > 0)
        {
            countingDown = true;
        }
        else
        {
            countingDown = false;
        }
    }
    
    void TimesUp()
    {
        onTimesUp.Invoke();
        // A blank name, or exactly the name compared here, goes to GameDieingNoName instead of
        // clearing revives and calling LoseGame.
        if (SaveLoadHandler.nameData.username == string.Empty ||
            SaveLoadHandler.nameData.username == "Nood Climbr")
            GameController.instance.GameDieingNoName();
        else
        {
            GameController.instance.allowRevive = 0;
            GameController.instance.LoseGame();
        }
    }

    public void CoinsReviveRequset()
    {
        if (bank.Spend(revivePrice))
        {
            Revive();
            onPurchaseSucceeded.Invoke();
            
        }
        else
        {
            // A failed payment opens the shop, which also pauses the countdown in Update until it
            // is closed.
            shop.SetActive(true);
            onPurchaseFailed.Invoke();
        }
    }

    public void AdReviveRequest()
    {
        if (!SaveLoadHandler.coreData.noAds)
        {
            if (Noodle.NoodleSingleton<Noodle.NoodleAds>.Instance.IsRewardedAdAvailable)
            {
                // playingAd is cleared only by a failed-ad callback for this object; a successful
                // ad revives without clearing it.
                playingAd = true;
                AdManager.instance.ShowRewardAd(gameObject);
            }
            else
            {
                Debug.Log("AD not ready!");
            }
        }
        else
        {
            // With ads turned off, the revive is granted at once and raises the same event as a
            // completed ad.
            Revive();
            onRewardAdCompleted.Invoke();
        }
    }

    public void Revive()
    {
        GameController.instance.allowRevive--;
        GameController.instance.Revive();
    }

    private void AdManager_OnIncentivizedCallBack(bool wasSuccessful, GameObject sourceObject)
    {
        if (debugText != null)
            debugText.text = wasSuccessful.ToString();
        // The callback is static and shared, so it acts only when the ad was shown for this page's
        // own object.
        if (wasSuccessful && sourceObject == gameObject) 
        {
            Revive();
            onRewardAdCompleted.Invoke();
        }
        else if (!wasSuccessful && sourceObject == gameObject)
        {
            playingAd = false;
            onRewardAdIncomplete.Invoke();
        }
    }
}
