/*
 * Runs a timed challenge level. Awake publishes the singleton, and Init loads the level chosen in
 * GeneralGameController: it wires up the level's start positions and end pose, spawns its prefab
 * and fills the labels. Update counts time upward while playing and calls LoseGame once the
 * allowance is used up. StoreHighScore keeps the lowest completion time for each level in
 * PlayerPrefs.
 */
using UnityEngine;
using System;
using TMPro;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

[Serializable]
public class ChallengeLevels
{
    public StorePositionsOfChildren StartPos;
    public GameObject levelPrefab;
    public StoreEndPose endPos;
    public float timeAllowedInSec;
}

public class ChallengeLevelController : MonoBehaviour
{
    public static ChallengeLevelController instance;

    public int currentLevel;
    float levelTimer;
    float timeGiven;
    public ChallengeLevels[] levels;

    [HeaderAttribute("References")]
    public BodyReferences body;
    public TextMeshProUGUI[] timerTxt;
    public Text levelTxt;
    public TextMeshProUGUI[] TMPlevelTxt;
    public TextMeshProUGUI allowedTimeTxt;
    public TextMeshProUGUI highScoreTxt;
    public TextMeshProUGUI nextPuzzleTxt;
    public GameObject bestIcon;

    EndPoseDetection endPoseDetection;
    float highscore;

    // Use this for initialization
    void Awake()
    {
        instance = this;
        endPoseDetection = GetComponent<EndPoseDetection>();

        Init();
    }

    // Update is called once per frame
    void Update()
    {
        if (GameController.instance.gameState == GameController.GameState.Playing)
        {
            levelTimer += Time.deltaTime;

            // Clamping to timeGiven holds the shown time at the limit. If LoseGame leaves the
            // state at Playing, it is called again on the next frame.
            if (levelTimer >= timeGiven)
            {
                GameController.instance.LoseGame();
                levelTimer = timeGiven;
            }

            for (int i = 0; i < timerTxt.Length; i++)
            {
                timerTxt[i].text = levelTimer.ToString("F1");
            }
        }
    }

    void Init()
    {
        if (GeneralGameController.instance != null)
        {
            currentLevel = GeneralGameController.instance.currentLevel;
        }

        timeGiven = levels[currentLevel].timeAllowedInSec;
        levelTimer = 0;
        endPoseDetection.storedEndPosFile = levels[currentLevel].endPos;

        body.limbControl.storePos = levels[currentLevel].StartPos;

        Instantiate(levels[currentLevel].levelPrefab);
        // Example: 95 seconds gives min 1 and sec 35, shown as "Beat in 1:35s"; 65 seconds shows
        // "1:05s".
        int min = Mathf.FloorToInt(timeGiven / 60);
        int sec = Mathf.FloorToInt(timeGiven - (min * 60));
        string extrazero = string.Empty;

        if (sec < 10)
            extrazero = "0";

        allowedTimeTxt.text = "Beat in " + min + ":" + extrazero + sec + "s";

        extrazero = string.Empty;
        // Levels are shown 1-based with two digits, so index 0 shows "01" and index 11 shows "12".
        if (currentLevel + 1 < 10)
            extrazero = "0";
        levelTxt.text = extrazero + (currentLevel + 1);

        for (int i = 0; i < TMPlevelTxt.Length; i++)
        {
            TMPlevelTxt[i].text = levelTxt.text;
        }

        nextPuzzleTxt.text = "puzzle " + (currentLevel + 2);

        for (int i = 0; i < timerTxt.Length; i++)
        {
            timerTxt[i].text = levelTimer.ToString("F1");
        }

        // PlayerPrefs returns 0 for a missing key, so 0 stands for no recorded time and hides the
        // best icon.
        highscore = PlayerPrefs.GetFloat("challengeHighScore" + currentLevel);

        if (highscore != 0)
        {
            highScoreTxt.text = PlayerPrefs.GetFloat("challengeHighScore" + currentLevel).ToString("F1") + "s";
        }
        else
        {
            bestIcon.SetActive(false);
            highScoreTxt.text = string.Empty;
        }
    }

    public void StoreHighScore()
    {
        // Compares against the score read in Init, so only a lower time is saved as the new best.
        if (highscore == 0 || highscore > levelTimer)
        {
            PlayerPrefs.SetFloat("challengeHighScore" + currentLevel, levelTimer);
        }
    }

    /// <summary>
    /// Only advances the shared index; the next Init reads it.
    /// </summary>
    public void NextLevel()
    {
        GeneralGameController.instance.currentLevel++;
    }
}
