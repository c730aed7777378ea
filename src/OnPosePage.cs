/*
 * Captures pose-page screenshots each time the object is enabled and, once Init has subscribed it
 * to the static pose event, fills the page with the triggered pose's number, new-pose alerts, the
 * collected count and a percentage. Enabling starts a coroutine that switches on the share
 * manager's two capture cameras, aligns the pose camera with the body, captures twice and switches
 * the cameras off again. Init adds the handler and onDestroy removes it.
 */
using MN.MultiPagePanel;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class OnPosePage : MonoBehaviour
{
    public TextMeshProUGUI totalPoseTxt, posePercTxt;
    public PoseTileManager poseManager;

    [ReadOnly]
    public PoseDetection thisPose;

    public ShareManagerScript SM;

    public GameObject[] newAlert;

    public TextMeshProUGUI[] poseID;
    public Image screenshotImage;




    /// <summary>
    /// Each call adds another subscription, so calling it twice without onDestroy runs
    /// OnPoseTriggered twice per event.
    /// </summary>
    public void Init()
    {
        PoseDetection.OnPoseTriggered += OnPoseTriggered;


    }
    public void onDestroy()
    {
        PoseDetection.OnPoseTriggered -= OnPoseTriggered;
    }

    void OnEnable()
    {

        StartCoroutine(DelayScreenShot());


    }

    IEnumerator DelayScreenShot()
    {
        SM.onPosePageScreenShot.Invoke();
        SM.screenShotCameraPose.gameObject.SetActive(true);
        SM.screenShotCameraShare.gameObject.SetActive(true);
        BodyReferences body = GameController.instance.body;


        if (body != null)
        {
            // Only x and y follow the body, so the camera keeps its own depth.
            SM.screenShotCameraPose.transform.position = new Vector3(body.transform.position.x, body.transform.position.y, SM.screenShotCameraPose.transform.position.z);
        }

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        // The first capture waits for two frame ends after the cameras are enabled.
        SM.SetScreenShotImage(SM.polishedImageHolderPosepage, SM.Screenshot(SM.screenshotTexturePose));

        yield return new WaitForEndOfFrame();
        // This capture's return value is not used.
        SM.Screenshot(SM.polishedScreenshotTexture);

        SM.screenShotCameraPose.gameObject.SetActive(false);
        SM.screenShotCameraShare.gameObject.SetActive(false);

    }

    void OnPoseTriggered(int id)
    {
        if (poseManager && poseID != null)
        {
            Debug.Log("OnPoseTriggered");


            // The id indexes the poses array directly.
            thisPose = GeneralGameController.instance.poses[id];

            for (int i = 0; i < poseID.Length; i++)
            {
                if (poseID[i] != null)
                {
                    // Stored IDs start at zero, so poseID 0 shows as "#1".
                    poseID[i].text = "#" + (thisPose.poseID + 1).ToString();
                }
            }

            float currentVal = 0;
            float maxValue = GeneralGameController.instance.poses.Length;


            for (int i = 0; i < newAlert.Length; i++)
            {
                if (newAlert[i] != null)
                {
                    newAlert[i].SetActive(false);
                }
            }

            // A tile already in the list is presumably already in currentCount; otherwise one is
            // added. With 6 of 7 poses counted, 6 / 7 * 100 = 85.7, floored to "85%".
            if (poseManager.ListContainsTileID(id))
            {
                currentVal = poseManager.currentCount;

            }
            else
            {
                for (int i = 0; i < newAlert.Length; i++)
                {
                    if (newAlert[i] != null)
                    {
                        newAlert[i].SetActive(true);
                    }
                }

                GeneralGameController.instance.poses[id].hasNotification = true;
                currentVal = poseManager.currentCount + 1;

            }

            totalPoseTxt.text = currentVal.ToString();
            posePercTxt.text = Mathf.FloorToInt(currentVal / maxValue * 100).ToString() + "%";

        }


    }

    public void Share()
    {
        SM.NativeShare();
    }




}
