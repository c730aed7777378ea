/*
 * Runs one climbing session as a scene-wide singleton: it waits for saved high-score data, spawns
 * the climber body, picks free climb, tutorial or cosmetic start poses, and then moves the session
 * through the Ready, Playing, Dieing and Dead states. Each state change raises an inspector
 * UnityEvent and a matching static C# event, so scene objects and code subscribers both hear about
 * it. While the body exists, Update turns its vertical position into a whole-number height score.
 * On revive or loss it reads and writes persistent data through SaveLoadHandler, including
 * currency, high scores, cosmetics and tutorial completion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using TMPro;
using UnityEngine.Events;
using Sirenix.OdinInspector;

#pragma warning disable 0618

public class GameController : MonoBehaviour
{

    /// <summary>
    /// Set in Awake, so the most recently awakened controller wins and any earlier one has its
    /// whole GameObject destroyed.
    /// </summary>
    public static GameController instance;

    /// <summary>
    /// Starting, Spawning and Menu are aliases with the same value as Ready, so a state of Ready
    /// also compares equal to any of them.
    /// </summary>
    public enum GameState { Ready, Playing, Dieing, Dead, Starting = Ready, Spawning = Ready, Menu = Ready }
    [Header("Settings")]
    public GameState gameState;

    /// <summary>
    /// Captured in Awake and written back in DelayStart, so a time scale changed by a previous
    /// scene does not carry into the new session.
    /// </summary>
    float startTimeScale;
    
    public LayerMask dotLayer;
    public Camera endGameCamera;
    public GameObject mainCamera;
    public CutsceneController cutSceneController;

    [Header("Spawning")]

    public GameObject bodyPrefab;
    public StorePositionsOfChildren startPosCosmetic;
    public StorePositionsOfChildren startPoseNormal;
    public StorePositionsOfChildren startPoseTutorial;
    public StorePositionsOfChildren[] endGamePose;
    public Transform endGameSpawnPos;

    public GameObject[] tutorialObjects;
    public GameObject[] normalModeObjects;

    [HideLabel]
    public DynamicVariableInt height;
    [HideLabel]
    public DynamicVariableInt heightRecord;

    public ScriptableInt currencyCollectables;
    public EndUI endUI;

    #region Events

    /// <summary>
    /// Reset to 2 by every StartGame call; nothing in this class decrements it.
    /// </summary>
    public int allowRevive = 2;
    /// <summary>
    /// Radius in world units around the body inside which Revive zeroes the timers on dots.
    /// </summary>
    public int reviveDisableTimerRadius = 5;
    [FoldoutGroup("Game Mode Events")]
    public UnityEvent StartAsTutorial, StartAsNormalFreeClimb;
    [FoldoutGroup("Game State Events")]
    public UnityEvent OnGameReady, OnGameStart, OnGameDieingNoName, OnGameDieing, OnGameRevive, OnGameLost;

    public delegate void NoArg();
    /// <summary>
    /// These events are static, so subscribers are shared across scene loads; each is checked for
    /// null before it is raised.
    /// </summary>
    public static event NoArg OnGameStartEvent, OnGameReadyEvent, OnGameDieingEvent, OnGameReviveEvent, OnGameLostEvent;

    public delegate void BodyArg(BodyReferences body);
    public static event BodyArg OnBodySpawned;

    [FoldoutGroup("Other Events")]
    public UnityEvent HeightChangedEvent, ScoreChangedEvent, OnPlayerInPose, OnCloudSaveFoundForNewPlayer;

    [FoldoutGroup("Limb Events")]
    public UnityEvent OnLock;
    [FoldoutGroup("Limb Events")]
    public UnityEvent OnUnlock, OnUnlock_NoTarget, OnUnlock_TimedOut;
    [FoldoutGroup("Limb Events")]
    public UnityEvent OnHover_ControlledLimb, OnHover_LoseLimb, OnHoverExit_ControlledLimb, OnHoverExit_LoseLimb;
    bool FirstInteraction;
    [FoldoutGroup("Limb Events")]
    public UnityEvent FirstInteractionCompleteEvent;

    #endregion

    [FoldoutGroup("Reference")]
    public CameraFollowsBody camFollow;
    [FoldoutGroup("Reference")]
    public BodyReferences body;
    [FoldoutGroup("Reference")]
    public GridSpawner gridSpawner;
    [FoldoutGroup("Reference")]
    public ComboDetector combo;
    [FoldoutGroup("Reference")]
    public GyroscopeCameraControl gyro;
    public Transform followTarget;

    public Color hoveringDotColor;
    public GameObject[] hoverColorTarget;

    /// <summary>
    /// Subscribes to the cloud-save notification here and unsubscribes in OnDestroy, so a destroyed
    /// controller is never called back.
    /// </summary>
    void Awake()
    {
        // If there is an older instance, destroy it.
        if (instance != null)
        {
            Destroy(instance.gameObject);
        }
        instance = this;

        startTimeScale = Time.timeScale;

        UserDetailsManager.OnCloudSaveFoundForNewPlayer += UserDetailsManager_OnCloudSaveFoundForNewPlayer;
    }

    private void OnDestroy()
    {
        UserDetailsManager.OnCloudSaveFoundForNewPlayer -= UserDetailsManager_OnCloudSaveFoundForNewPlayer;
    }

    void UserDetailsManager_OnCloudSaveFoundForNewPlayer()
    {
        OnCloudSaveFoundForNewPlayer.Invoke();
    }

    void Update()
    {
        if(body != null)
        {
            // This cheap comparison skips the rest of the work while the body is not above the
            // stored height. The inner floor check is needed because, with height 12, a y of 12.7
            // passes this test but floors to 12 and must not fire the event; a y of 13.1 floors to
            // 13 and does.
            if (body.transform.position.y > height.count)
            {
                int newHeight = Mathf.FloorToInt(body.transform.position.y);
                if(newHeight > height.count)
                {
                    height.count = newHeight;
                    HeightChangedEvent.Invoke();
                }
            }
            height.UpdateGUI();
            heightRecord.UpdateGUI();
        }  
    }

    void Start()
    {
        StartCoroutine(DelayStart());

        
    }

    /// <summary>
    /// Blocks until SaveLoadHandler has loaded highScoreData, because the height record below is
    /// read from it. ReadyGame runs before the new body is instantiated. OnBodySpawned is raised
    /// last, after the start pose is chosen.
    /// </summary>
    public IEnumerator DelayStart()
    {
        yield return new WaitUntil(() => SaveLoadHandler.highScoreData != null);

        Time.timeScale = startTimeScale;
        heightRecord.count = SaveLoadHandler.highScoreData.highScoreFreeClimb;

        if (gyro == null)
            gyro = FindObjectOfType<GyroscopeCameraControl>();

        ReadyGame();
        body = Instantiate(bodyPrefab).GetComponent<BodyReferences>();
        combo = body.GetComponent<ComboDetector>();

        if (GeneralGameController.instance.currentScene != GeneralGameController.Scene.cosmetic)
        {
            // Free climb needs all three: a saved game version, no forced fresh start, and a
            // finished tutorial. Failing any one of them starts the tutorial, except in a time
            // challenge, which the block below starts as free climb.
            if (SaveLoadHandler.coreData.gameVersion != String.Empty && !GeneralGameController.instance.AlwaysStartFresh && SaveLoadHandler.coreData.doneTutorial)
            {
                // A returning player who has finished the tutorial gets the normal camera start
                // and start pose, and the tutorial-only objects are destroyed.
                camFollow.camStartPos = camFollow.NormalCameraStartPos;

                GeneralGameController.instance.gameMode = GeneralGameController.GameMode.freeClimb;
                StartAsNormalFreeClimb.Invoke();
                for (int i = 0; i < tutorialObjects.Length; i++)
                {
                    Destroy(tutorialObjects[i]);
                }
                camFollow.Init();
                body.limbControl.storePos = startPoseNormal;
            }
            else if (GeneralGameController.instance.gameMode != GeneralGameController.GameMode.timeChallenge)
            {
                camFollow.camStartPos = camFollow.TutorialCameraStartPos;

                GeneralGameController.instance.gameMode = GeneralGameController.GameMode.tutorial;
                Debug.Log("Start As tutorial");
                StartAsTutorial.Invoke();
                // The scene with build index 3 is added on top of the current scene instead of
                // replacing it.
                SceneManager.LoadScene(3, LoadSceneMode.Additive);
                for (int i = 0; i < normalModeObjects.Length; i++)
                {
                    Destroy(normalModeObjects[i]);
                }
                camFollow.Init();
                body.limbControl.storePos = startPoseTutorial;
            }
            
            //if game mode timechallenge, start as normal freeclimb
            if (GeneralGameController.instance.gameMode == GeneralGameController.GameMode.timeChallenge)
            {
                camFollow.camStartPos = camFollow.NormalCameraStartPos;
                GeneralGameController.instance.gameMode = GeneralGameController.GameMode.freeClimb;
                instance.StartAsNormalFreeClimb.Invoke();
                camFollow.Init();
                body.limbControl.storePos = startPoseNormal;
            }
        }
        else
        {
            body.limbControl.storePos = startPosCosmetic;
        }


        if (OnBodySpawned != null)
        {
            OnBodySpawned(body);
        }
    }

    /// <summary>
    /// Marks the tutorial done and saves only on the first pass. From then on, dying enters the
    /// Dieing state instead of triggering an automatic tutorial revive.
    /// </summary>
    public void PassedStartTrigger()
    {
        if(SaveLoadHandler.coreData.doneTutorial == false)
        {
            SaveLoadHandler.coreData.doneTutorial = true;
            SaveLoadHandler.SaveCoreData();
        }
    }

    /// <summary>
    /// Fires the UnityEvent before the state is set to Ready, then raises the static event, then
    /// clears the collectable currency count for the session.
    /// </summary>
    public void ReadyGame()
    {
        OnGameReady.Invoke();
        gameState = GameState.Ready;

        if (OnGameReadyEvent != null)
        {
            OnGameReadyEvent();
        }

        currencyCollectables.value = 0;
    }

    public void StartGame()
    {
        OnGameStart.Invoke();
        gameState = GameState.Playing;

        instance.allowRevive = 2;

        if (OnGameStartEvent != null)
        {
            OnGameStartEvent();
        }
    }

    /// <summary>
    /// Unlike EnterDieing, this neither saves currency nor raises OnGameDieingEvent. During the
    /// tutorial it revives at once.
    /// </summary>
    public void GameDieingNoName()
    {
        if(SaveLoadHandler.coreData.doneTutorial)
        {
            gameState = GameState.Dieing;
    
            OnGameDieingNoName.Invoke();
        }
        else
        {
            Revive();
        }
    }

    /// <summary>
    /// During the tutorial, death is never final and goes straight to Revive. Otherwise currency is
    /// saved before static listeners are told.
    /// </summary>
    public void EnterDieing()
    {
        if (SaveLoadHandler.coreData.doneTutorial)
        {
            OnGameDieing.Invoke();
            gameState = GameState.Dieing;
            StoreCurrency();
    
    
            if (OnGameDieingEvent != null)
            {
                OnGameDieingEvent();
            }
        }
        else
        {
            Revive();
        }
    }

    /// <summary>
    /// The tutorial branch resets to the tutorial start pose and leaves gameState unchanged. The
    /// normal branch moves the body to its revive position and sets Playing. Both branches raise
    /// OnGameReviveEvent and stop the body's pending lose coroutine.
    /// </summary>
    public void Revive()
    {
        if(!SaveLoadHandler.coreData.doneTutorial)
        {
            startPoseTutorial.ApplyPos();
            for (int i = 0; i < body.limbs.Length; i++)
            {
                // limbControl.limb is pointed at each limb in turn before that limb's events and
                // calls. Limb index 1 is picked up and pinned, and every other limb is released.
                body.limbControl.limb = body.limbs[i].followScripts;
                if (i == 1)
                {
                    body.limbControl.limb.OnPickUp.Invoke();
                    body.limbControl.PinDown();
                }
                else
                {
                    body.limbControl.limb.OnReleaseFingerLoose.Invoke();
                    body.limbControl.Release(false, body.limbs[i].followScripts);
                }
            }
        }
        else
        {
            Debug.Log("Revive");
            body.revivePos.ApplyPosition(body);

            //Look for dots around area, if they have a timer, remove
            Collider2D[] cols = Physics2D.OverlapCircleAll(body.transform.position, reviveDisableTimerRadius, dotLayer);

            for (int i = 0; i < cols.Length; i++)
            {
                //search for a dot component
                Dot dot = cols[i].GetComponent<Dot>();
                if (dot != null)
                {
                    dot.SetTime(0);
                }
            }

            OnGameRevive.Invoke();
            gameState = GameState.Playing;
        }
        if (OnGameReviveEvent != null)
        {
            OnGameReviveEvent();
        }

        //Stop Lose coroutine
        body.StopDelayLose();
    }

    /// <summary>
    /// Order matters here: high scores are stored first, while height and the end-UI values still
    /// hold this run's results, and only afterwards is the body moved into its end-game pose.
    /// </summary>
    public void LoseGame()
    {
        Debug.Log("LoseGame");
        OnGameLost.Invoke();
        gameState = GameState.Dead;

        StoreHighScore();
        SaveLoadHandler.SaveCosmeticData();

        if (OnGameLostEvent != null)
        {
            OnGameLostEvent();
        }

        //Respawn player
        body.transform.position = endGameSpawnPos.position;
        // Random.Range with int arguments excludes the upper bound, so with 3 end poses the index
        // is 0, 1 or 2.
        endGamePose[UnityEngine.Random.Range(0, endGamePose.Length)].ApplyPos();

        body.gameObject.SetActive(true);
        // Every limb is picked up and pinned, so the body holds the chosen end pose.
        for (int i = 0; i < body.limbs.Length; i++)
        {
            body.limbControl.limb = body.limbs[i].followScripts;
            body.limbControl.limb.OnPickUp.Invoke();
            body.limbControl.PinDown();
        }

        //Set camera
        Cheats.instance.UISetPinAnywhere(true);
        mainCamera.SetActive(false);
        endGameCamera.gameObject.SetActive(true);

        gridSpawner.gameObject.SetActive(false);
    }

    /// <summary>
    /// Clears the session currency, then loads build index 0, replacing the current scene.
    /// </summary>
    public void ResetGame()
    {
        currencyCollectables.value = 0;
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Raises the same UnityEvent and sets the same Dead state as LoseGame, but saves nothing,
    /// raises no static event and does not move the body or cameras.
    /// </summary>
    public void SetGameEnd()
    {
        Debug.Log("SetGameEnd");
        OnGameLost.Invoke();
        gameState = GameState.Dead;
    }

    public void ShowMoreGames()
    {
        Noodle.NoodleNewsManager.Instance.ShowMoreGames();
    }

    void StoreCurrency()
    {
        Debug.Log("Storing currency....");
        SaveLoadHandler.SaveCurrencyData();
    }

    void StoreHighScore()
    {
        Debug.Log("Storing highscore....");

        // Records are only kept for free climb and tutorial runs; any other mode saves nothing
        // here.
        if (GeneralGameController.instance.gameMode == GeneralGameController.GameMode.freeClimb || GeneralGameController.instance.gameMode == GeneralGameController.GameMode.tutorial)
        {
            bool newBest = false;

            SaveLoadHandler.highScoreData.gamesPlayed++;

            // Each record uses strict less-than, so a tie does not count: with a record of 40, a
            // height of 40 leaves it and its badge untouched, while 41 replaces it and reports it
            // to the leaderboard.
            if (SaveLoadHandler.highScoreData.highScoreFreeClimb < height.count)
            {
                SaveLoadHandler.highScoreData.highScoreFreeClimb = height.count;
                Noodle.NoodleSocial.Instance.ReportScore(SaveLoadHandler.highScoreData.highScoreFreeClimb, "Freeclimb_Height_Leaderboard", null);

                endUI.bestHeight.SetActive(true);
                newBest = true;
            }

            if (SaveLoadHandler.highScoreData.highScorelongestChain < endUI.comboCount)
            {
                SaveLoadHandler.highScoreData.highScorelongestChain = endUI.comboCount;

                endUI.bestChain.SetActive(true);
                newBest = true;
            }

            if (SaveLoadHandler.highScoreData.highScorePoseReached < endUI.poseReached)
            {
                SaveLoadHandler.highScoreData.highScorePoseReached = endUI.poseReached;

                endUI.bestPose.SetActive(true);
                newBest = true;
            }

            if (SaveLoadHandler.highScoreData.highScoreStarCollected < endUI.starCollected)
            {
                SaveLoadHandler.highScoreData.highScoreStarCollected = endUI.starCollected;

                endUI.bestCollected.SetActive(true);
                newBest = true;
            }

            // The rating prompt is shown at most once per call, however many of the four records
            // were broken.
            if (newBest)
            {
                PaperPlaneTools.RateBox.Instance.Show();
            }

            SaveLoadHandler.SaveHighScoreData();
        }
    }

    /// <summary>
    /// Currency is saved whenever the app loses focus, is paused or quits, so collected currency is
    /// written even without a normal game over.
    /// </summary>
    void OnApplicationFocus(bool focus)
    {
        if (focus == false)
            SaveLoadHandler.SaveCurrencyData();
    }

    void OnApplicationPause(bool pause)
    {
        if (pause == true)
            SaveLoadHandler.SaveCurrencyData();
    }

    void OnApplicationQuit()
    {
        SaveLoadHandler.SaveCurrencyData();
    }

    //=========Scene Management
    public void LoadScene(int ID)
    {
        SceneManager.LoadScene(ID);
    }

    public void LoadNextScene()
    {
        // The index wraps to the first scene after the last one: with 5 scenes in the build and
        // index 4 active, 5 is not below 5, so scene 0 loads.
        int buildIndex = SceneManager.GetActiveScene().buildIndex + 1;
        if (buildIndex >= SceneManager.sceneCountInBuildSettings)
            buildIndex = 0;

        SceneManager.LoadScene(buildIndex);
    }

    public void ReloadScene()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    #region First Interaction

    /// <summary>
    /// Only free climb starts the game on first interaction; in tutorial and other modes this call
    /// does nothing.
    /// </summary>
    public void FirstInteractionCheck()
    {
        if (GeneralGameController.instance.gameMode == GeneralGameController.GameMode.freeClimb)
        {
            instance.StartGame();
        }
    }
    #endregion


    //====Cosmetic Manager=====
    public void SaveCosmetic()
    {
        SaveLoadHandler.SaveCosmeticData();
    }
}
