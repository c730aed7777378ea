/*
 * Runs a shop panel that grants rewarded-ad and purchased rewards and hides offers that no longer
 * apply. While enabled it listens to the ad manager's incentivized callback and the store's
 * purchase-success event. Purchases either set the saved no-ads flag or add coins through
 * GiveMoney, after which Refresh hides the no-ads offer once that flag is set. The ad reward
 * itself is left to listeners of onRewardAdCompleted.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using Sirenix.OdinInspector;


public class SHOP : MonoBehaviour
{


    public TextMeshProUGUI moneyTxt;
    public Currency bank;

    public GameObject noAdsOption;
    public GameObject freeCoinOption;

    [FoldoutGroup("Callback events", false)]
    public UnityEvent onRewardAdIncomplete;
    [FoldoutGroup("Callback events", false)]
    public UnityEvent onRewardAdCompleted;
    /// <summary>
    /// This is read on every access rather than cached. Any exception while reaching the first
    /// timed event, such as an empty event list, is swallowed by the try blocks below.
    /// </summary>
    public TimedEventsManager timedEventsManager { get { return TimedEventsManager.instance; } }


    void Awake()
    {
        try
        {
            if (timedEventsManager.timedEvents.allEvents[0].completed)
            {
                freeCoinOption.SetActive(false);
            }
            else
            {
                freeCoinOption.SetActive(true);
            }
        }
        catch
        {
            //Just to prevent build crash
        }
    }

    void OnEnable()
    {
        // Refresh runs first so the no-ads offer matches saved data each time the panel opens.
        Refresh();
        AdManager.OnIncentivizedCallBack += AdManager_OnIncentivizedCallBack;
        Noodle.NoodleStore.OnPurchaseSucceeded += PurchaseSuccessfulListener;
    }
    void OnDisable()
    {
        AdManager.OnIncentivizedCallBack -= AdManager_OnIncentivizedCallBack;
        Noodle.NoodleStore.OnPurchaseSucceeded -= PurchaseSuccessfulListener;
    }
    /// <summary>
    /// This repeats the Awake check every frame, so the free-coin offer reappears as soon as the
    /// first event is no longer completed.
    /// </summary>
    void Update()
    {
        try
        {
            if (timedEventsManager.timedEvents.allEvents[0].completed)
            {
                freeCoinOption.SetActive(false);
            }
            else
            {
                freeCoinOption.SetActive(true);
            }
        }
        catch
        {
            //Just to prevent build crash
        }
    }
    public void AdCurrencyRequest()
    {
        // Owners of no-ads get the reward at once without watching an ad, and the first timed
        // event is marked completed without the FreeCoin title check the ad callback uses.
        if (!SaveLoadHandler.coreData.noAds)
        {
            if (Noodle.NoodleSingleton<Noodle.NoodleAds>.Instance.IsRewardedAdAvailable)
            {
                // Passing this object lets the incentivized callback ignore results of ads
                // requested by other objects.
                AdManager.instance.ShowRewardAd(gameObject);

            }
            else
            {
                //AD not fully loaded
                Debug.Log("AD not ready!");
            }
        }
        else
        {
            onRewardAdCompleted.Invoke();
            try
            {
                timedEventsManager.timedEvents.allEvents[0].completed = true;
            }
            catch
            {
                //Just to prevent build crash
            }
        }
    }

    private void AdManager_OnIncentivizedCallBack(bool wasSuccessful, GameObject sourceObject)
    {
        // Results for other source objects are ignored entirely.
        if (wasSuccessful && sourceObject == gameObject)
        {
            onRewardAdCompleted.Invoke();
            try
            {
                if (timedEventsManager.timedEvents.allEvents[0].eventTitle == "FreeCoin")
                {
                    timedEventsManager.timedEvents.allEvents[0].completed = true;
                }
            }
            catch
            {
                //Just to prevent build crash
            }
        }
        else if (!wasSuccessful && sourceObject == gameObject)
        {
            onRewardAdIncomplete.Invoke();
        }
    }

    public void GiveMoney(int Amount)
    {

        bank.Add(Amount);

        SaveLoadHandler.SaveCurrencyData();
    }
    void PurchaseSuccessfulListener(string productID)
    {
        // Unknown product IDs change nothing, but Refresh still runs.
        switch (productID) {
            case "NoAds":
                SaveLoadHandler.coreData.noAds = true;
                SaveLoadHandler.SaveCoreData();
                break;
            case "1500_Coins":
                GiveMoney(1500);
                break;
            case "9000_Coins":
                GiveMoney(9000);
                break;
            case "19000_Coins":
                GiveMoney(19000);
                break;
        }

        Refresh();
    }
    void Refresh()
    {
        if (noAdsOption != null)
        {
            if (SaveLoadHandler.coreData.noAds)
            {
                noAdsOption.SetActive(false);
            }
            else
            {
                noAdsOption.SetActive(true);
            }
        }
    }
}
