/*
 * Switches background music by game phase and by how high the spawned body has climbed. Start
 * plays the intro, the intro's end starts the menu track, and the menu track's first end during
 * play starts the first height track. After that, each time the current height track ends, play
 * moves to the next entry only if the body is above that entry's height, so bgmArray is expected
 * in ascending height order. Dying, losing and reviving stop all music and play their own track,
 * and the end of the revive track resumes the current height track.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;

public class BGMController: MonoBehaviour
{
    [System.Serializable]
    public class BGMclass
    {
        [HideInInspector]
        public int order;
        public SfxController sfxController;
        /// <summary>
        /// A transit entry adds no distancePerBGM, so the entry after it gets the same height.
        /// </summary>
        public bool isTransit;
        /// <summary>
        /// Body y that must be exceeded before this track can start; computed in OnValidate.
        /// </summary>
        [ReadOnly]
        public float height;
    }

    [ReadOnly]
    public BGMclass currentSFX;
    [ReadOnly]
    public BGMclass nextSFX;
    public BGMclass[] bgmArray;

    public bool showGizmos=true;

    /// <summary>
    /// Vertical gap between consecutive non-transit height tracks.
    /// </summary>
    public float distancePerBGM=7.5f;

    public SfxController introBGM;

    public SfxController menuBGM;
    public SfxController reviveBGM;
    public SfxController dieingBGM;
    public SfxController deadBGM;


    /// <summary>
    /// Set by OnBodySpawned; until then height tracks never advance.
    /// </summary>
    BodyReferences bodyRef;

    void Awake()
	{
        GameController.OnGameDieingEvent += GameController_OnGameDieingEvent;
        GameController.OnGameLostEvent += GameController_OnGameLostEvent;
        GameController.OnGameReviveEvent += GameController_OnGameReviveEvent;

        GameController.OnBodySpawned += GameController_OnBodySpawned;
        introBGM.OnSfxEndEvent +=IntroBGM_OnSfxEndEvent;
        menuBGM.OnSfxEndEvent +=MenuBGM_OnSfxEndEvent;
        for (int a=0;a<bgmArray.Length;a++)
        {
            bgmArray[a].sfxController.OnSfxEndEvent += SfxController_OnSfxEndEvent;
        }
        reviveBGM.OnSfxEndEvent+=ReviveBGM_OnSfxEndEvent;
        
	}
	void OnDestroy()
	{
        GameController.OnGameDieingEvent -= GameController_OnGameDieingEvent;
        GameController.OnGameLostEvent -= GameController_OnGameLostEvent;
        GameController.OnGameReviveEvent -= GameController_OnGameReviveEvent;

        GameController.OnBodySpawned -= GameController_OnBodySpawned;
        introBGM.OnSfxEndEvent -= IntroBGM_OnSfxEndEvent;
        reviveBGM.OnSfxEndEvent -= ReviveBGM_OnSfxEndEvent;
         menuBGM.OnSfxEndEvent -= MenuBGM_OnSfxEndEvent;
        for (int a=0;a<bgmArray.Length;a++)
        {
            bgmArray[a].sfxController.OnSfxEndEvent -= SfxController_OnSfxEndEvent;
        }
        // Stops every track, height tracks included, as this controller goes away.
        ForceFadeAll(true);
	}

    void Start()
    {
        introBGM.Play();
        // Both start at the first entry, so the first PlayNext replays bgmArray[0] and moves
        // nextSFX to bgmArray[1]; an empty bgmArray throws here.
        currentSFX=bgmArray[0];
        nextSFX=bgmArray[0];
    }

    void OnDrawGizmos()
	{
        if (showGizmos)
        {
            for (int a=0;a<bgmArray.Length;a++)
            {
                // Green rises by 0.1 per index, reaching full green at index 10.
                Gizmos.color=new Color(0,(0.1f*a),0,1);
                Gizmos.DrawLine(new Vector3(-100,bgmArray[a].height,0), new Vector3(100,bgmArray[a].height,0));
            }
        }
		
	}

    void OnValidate()
    {
        // Example with distancePerBGM 7.5 and entries normal, transit, normal: heights come out as
        // 0, 7.5, 7.5.
        float height=0;
        for (int a=0;a<bgmArray.Length;a++)
        {
            bgmArray[a].order=a;
            bgmArray[a].height=height;
            if (bgmArray[a].sfxController!=null)
                bgmArray[a].sfxController.loop=true;
            if (!bgmArray[a].isTransit)
                height+=distancePerBGM;
        }
    }

    

    void SfxController_OnSfxEndEvent(SfxController sfxController)
    {
        
        // Reacts only during play and only when the current height track ends; ends of other
        // tracks are ignored.
        if (GameController.instance!=null && GameController.instance.gameState==GameController.GameState.Playing)
        {
            if (sfxController==currentSFX.sfxController)
            {
                if (bodyRef!=null)
                {
                    // Needs the body strictly above the next height. At the last entry nextSFX is
                    // the current one, so this replays it.
                    if (bodyRef.transform.position.y>nextSFX.height)
                    {
                        PlayNext();
                    }
                }
               
                
            }
        }
        
    }

    void GameController_OnBodySpawned(BodyReferences body)
    {
        bodyRef=body;
    }

#region "General Game Events"

    void MenuBGM_OnSfxEndEvent(SfxController sfxController)
    {
        // The menu track hands over to the height music only on an end that happens once the game
        // is in the Playing state.
        if (GameController.instance!=null && GameController.instance.gameState==GameController.GameState.Playing)
        {
            menuBGM.loop=false;
            menuBGM.ForceStop();
            PlayNext();
        }
        
    }
    /// <summary>
    /// Its revive track's end later calls PlayCurrent, returning to the height track that was
    /// active.
    /// </summary>
    void GameController_OnGameReviveEvent()
    {
        ForceFadeAll(true);
        reviveBGM.Play();
    }

    void GameController_OnGameLostEvent()
    {
        ForceFadeAll(true);
        deadBGM.Play();
    }

    void GameController_OnGameDieingEvent()
    {
        ForceFadeAll(true);
        dieingBGM.Play();
    }

    void IntroBGM_OnSfxEndEvent(SfxController sfxController)
    {
        menuBGM.Play();
    }

    void ReviveBGM_OnSfxEndEvent(SfxController sfxController)
    {
        PlayCurrent();
    }
#endregion
#region "General BGM Controls"

    /// <summary>
    /// fadeHeight decides whether the height tracks stop too; every caller shown passes true.
    /// </summary>
    void ForceFadeAll(bool fadeHeight)
    {
        introBGM.ForceStop();
        menuBGM.ForceStop();
        reviveBGM.ForceStop();
        dieingBGM.ForceStop();
        deadBGM.ForceStop();

        if (fadeHeight)
            ForceFadeHeightSFX();
    }
    void ForceFadeHeightSFX()
    {
        for (int a=0;a<bgmArray.Length;a++)
        {
            bgmArray[a].sfxController.ForceStop();
        }
    }

    

    void PlayCurrent()
    {
        currentSFX.sfxController.loop=true;
        currentSFX.sfxController.Play();
    }

    void PlayNext()
    {
        // Skips the stop when there is no current track or it has no controller.
        if (currentSFX!=null && currentSFX.sfxController!=null)
        {
            currentSFX.sfxController.loop=false;

            currentSFX.sfxController.ForceStop();
        }

        
          
        currentSFX=nextSFX;
        currentSFX.sfxController.loop=true;
        currentSFX.sfxController.Play();

        // At the last entry nextSFX stays on the current one, so the index never runs past
        // bgmArray.
        if (currentSFX.order+1 < bgmArray.Length)
        {
            nextSFX=bgmArray[currentSFX.order + 1];
        }
        else
        {
            nextSFX=currentSFX;
        }
        
    }

#endregion

    
}
