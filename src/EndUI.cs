/*
 * Drives the end-of-run screen. It counts chain length, poses and collectables from static events
 * that Init subscribes to, shows the coins collected, offers to double them through a rewarded ad,
 * and builds a shareable screenshot. AdCurrencyRequest grants the reward directly when noAds is
 * set; otherwise it requests an ad with this object as the source. The ad callback, subscribed
 * only while enabled, acts only when that source is this object. onDestroy removes the handlers
 * Init adds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine.UI;
using Stores;
using Stores.Playfab;

public class EndUI : MonoBehaviour
{
    ItemWithPart currentItemSelected;
    [HeaderAttribute("References")]
    public TextMeshProUGUI moneyCollectedTxt;

    public GameObject bestHeight; 
    public GameObject bestChain; 
    public GameObject bestPose;
    public GameObject bestCollected;


    [ReadOnly]
    public int heightReached;
    [ReadOnly]
    public int comboCount;
    [ReadOnly]
    public int poseReached;
    [ReadOnly]
    public int starCollected;

    public TextMeshProUGUI longestChain;
    public TextMeshProUGUI poseReachedText;
    public TextMeshProUGUI starCollectedText;
    public TextMeshProUGUI climbCountText;
    public CoinReward doubleReward;
    public ShareManagerScript SM;

    public ScriptableInt collectedCoins;

    #region EventsCallbacks

    [FoldoutGroupAttribute("Callback events")]
    public UnityEngine.Events.UnityEvent onRewardAdIncomplete;
    [FoldoutGroupAttribute("Callback events")]
    public UnityEngine.Events.UnityEvent onRewardAdCompleted;

    #endregion EventsCallbacks
    public void Init() {


        // Each call adds another subscription, so repeated Init calls without onDestroy make every
        // event count more than once.
        ComboDetector.OnCombo += ComboDetector_OnCombo;
        PoseDetection.OnPoseTriggered += OnPoseTriggered;
        Collectables.OnCollected += OnCollectablesCollected;

        bestHeight.SetActive(false);
        bestChain.SetActive(false);
        bestPose.SetActive(false);
bestCollected.SetActive(false);

        comboCount = 0;
        poseReached = 0;
        starCollected = 0;
        longestChain.text = "0";
        poseReachedText.text = "0";
        starCollectedText.text = "0";
    }

    private void OnEnable()
    {
        // The TMP sprite tag places inline sprite 0 before the coin count.
        moneyCollectedTxt.text = "<sprite=0> " + collectedCoins.value;
        
        // The doubling reward is set to the amount already collected, which together makes twice
        // the total.
        doubleReward.amount = collectedCoins.value;
        doubleReward.amountTxt.text = collectedCoins.value.ToString();
        // Subscribed on enable and removed on disable, so ad results arriving while hidden are
        // ignored.
        AdManager.OnIncentivizedCallBack += AdManager_OnIncentivizedCallBack;
    }

    private void OnDisable()
    {
       AdManager.OnIncentivizedCallBack -= AdManager_OnIncentivizedCallBack;
    }

    IEnumerator DelayScreenShot() {

        SM.onEndGameScreenShot.Invoke();
        SM.screenShotCameraPose.gameObject.SetActive(true);
        SM.screenShotCameraShare.gameObject.SetActive(true);

        BodyReferences body = GameController.instance.body;
        if (body != null)
        {
            // Centers the pose camera on the body's x and y while keeping its own depth.
            SM.screenShotCameraPose.transform.position = new Vector3(body.transform.position.x, body.transform.position.y, SM.screenShotCameraPose.transform.position.z);
        }

        // Waiting for the end of the frame lets the just-enabled cameras render before the first
        // capture.
        yield return new WaitForEndOfFrame();

        SM.SetScreenShotImage(SM.polishedImageHolder, SM.Screenshot(SM.screenshotTexturePose));

        yield return new WaitForEndOfFrame();

        // The second capture fills the polished texture one frame later; the cameras are turned
        // off only after both captures, and sharing happens last.
        SM.Screenshot(SM.polishedScreenshotTexture);

        SM.screenShotCameraPose.gameObject.SetActive(false);
        SM.screenShotCameraShare.gameObject.SetActive(false);

        
        SM.NativeShare();
    }

    public void Share()
    {
        StartCoroutine(DelayScreenShot());

    }
    void Start()
    {
        // Shows the saved games-played count after a '#'.
        climbCountText.text = "#"+SaveLoadHandler.highScoreData.gamesPlayed.ToString();
    }
    public void onDestroy()
    {
        ComboDetector.OnCombo -= ComboDetector_OnCombo;
        PoseDetection.OnPoseTriggered -= OnPoseTriggered;
        Collectables.OnCollected -= OnCollectablesCollected;
    }

    void ComboDetector_OnCombo(int count, Color color)
    {
        // Keeps the latest reported chain rather than the largest one, and tints the label with
        // that chain's color.
        comboCount = count;
        if (longestChain != null)
        {
            longestChain.text = count.ToString();
        }
        if (longestChain != null && longestChain.text.Length > 0)
        {
            longestChain.color = color;
        }
    }
    void OnPoseTriggered(int id)
    {
        poseReached++;  
        if (poseReachedText != null)
        {
            poseReachedText.text = poseReached.ToString();
        }
    }
    void OnCollectablesCollected()
    {
        starCollected++;
        if (starCollectedText != null)
        {
            starCollectedText.text = starCollected.ToString();
        }
    }
    public void GiveDoubleReward() {
        // Only the displayed text is doubled; collectedCoins is left unchanged.
        moneyCollectedTxt.text = "<sprite=0> " + (collectedCoins.value * 2);
        doubleReward.gameObject.SetActive(true);
    }
    public void AdCurrencyRequest() {
        // Players with noAds get the reward and completion event at once, skipping the ad.
        if(SaveLoadHandler.coreData != null && SaveLoadHandler.coreData.noAds)
        {
            GiveDoubleReward();
            onRewardAdCompleted.Invoke();
        }
        else { 
            AdManager.instance.ShowRewardAd(gameObject);
        }
    }
    private void AdManager_OnIncentivizedCallBack(bool wasSuccessful, GameObject sourceObject)
    {
        // Callbacks for other source objects are ignored in both branches.
        if (wasSuccessful && sourceObject == this.gameObject)
        {

            GiveDoubleReward();
            onRewardAdCompleted.Invoke();
        }
        else
        if (!wasSuccessful && sourceObject == this.gameObject)
        {
            onRewardAdIncomplete.Invoke();
        }
    }
}
