/*
 * Plays an SfxData asset on demand or when the object is enabled or disabled, gating each Play by
 * a cooldown and a percentage chance and optionally waiting delayStart seconds first. StartPlay
 * asks the asset to spawn and start an SfxObject, links it back to this controller, then layers
 * this controller's fade override, loop and persistence settings on top. Spawned objects are kept
 * in a list that ForceFadeOut and ForceStop act on and SfxFinished trims, and each lifecycle stage
 * is raised both as an inspector UnityEvent and as a C# event carrying this controller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Rendering;
using Random = UnityEngine.Random;

public class SfxController : MonoBehaviour
{
    private bool debugMode = false;
    public SfxData soundData;

    [Title("Settings")] 
    public bool thisControllerDontDestroyOnLoad;
    public bool clipDontDestroyOnLoad;
    public bool playOnEnable;
    public bool playOnDisable;
    public bool loop;
    public float delayStart = 0f;
    public float coolDown = 0f;
    private bool doneCoolDown = true;
    public float chance = 100f;
    
    public bool overrideFade;
    
    [ShowIf("overrideFade")][Range(0, 100)] 
    [HorizontalGroup("FadeGroup", 0.5f)]
    public float FadeInDuration = 0f;
    
    [ShowIf("overrideFade")] 
    [HorizontalGroup("FadeGroup", 0.5f)]
    public float FadeOutDuration = 0f;

    [ShowIf("overrideFade")][ReadOnly]
    public float shortestClipDuration;

    //Delegate Events
    public event SfxEvents OnSfxStartEvent;
    public event SfxEvents OnFadeInEndEvent;
    public event SfxEvents OnFadeOutStartEvent;
    public event SfxEvents OnSfxEndEvent;

    [FoldoutGroup("CallBack Events")]
    public UnityEvent OnSfxStart;
    [FoldoutGroup("CallBack Events")]
    public UnityEvent OnFadeInEnd;
    [FoldoutGroup("CallBack Events")] 
    public UnityEvent OnFadeOutStart;
    [FoldoutGroup("CallBack Events")] 
    public UnityEvent OnSfxEnd;
    
    /// <summary>
    /// Objects spawned by StartPlay that have not yet been removed through SfxFinished or cleared
    /// by a stop call.
    /// </summary>
    private List<SfxObject> sfxFromThisPlayer = new List<SfxObject>();

    private void Awake() {
        sfxFromThisPlayer.Clear();
    }

    private void OnEnable() {
        if (playOnEnable) {
            Play();
        }

        if (thisControllerDontDestroyOnLoad){
            DontDestroyOnLoad(this);
        }
    }

    private void OnDisable() {
        if (playOnDisable) {
            Play();
        }
    }

    private void OnValidate()
    {
        if (soundData != null)
        {
            shortestClipDuration = soundData.shortestClipDuration;
        }
        
        if (delayStart < 0)
        {
            delayStart = 0;
        }
        if (FadeInDuration < 0)
        {
            FadeInDuration = 0;
        }
        if (FadeOutDuration < 0)
        {
            FadeOutDuration = 0;
        }
    }

    [HorizontalGroup("ButtonGroup", 0.33f, Title = "Buttons"), Button(50), GUIColor(0.3f, 1f, 0.3f)]
    public void Play()
    {
        if (doneCoolDown)
        {
            if (debugMode)
            {
                Debug.Log(this.gameObject.name);
            }

            // The roll is an integer from 0 to 99. For example, a chance of 50 passes on rolls 0
            // through 49, which is 50 of 100, and any chance of 100 or more always passes.
            if (chance > Random.Range(0, 100))
            {
                // The cooldown coroutine only starts while the object is active in the hierarchy;
                // otherwise doneCoolDown stays true and the next Play is not held back.
                if (this.gameObject.activeInHierarchy)
                {
                    StartCoroutine(CoolDown());
                }

                // Checked after the cooldown has started, so the cooldown counts from the Play
                // call rather than from when the sound begins.
                if (delayStart > 0)
                {
                    StartCoroutine(DelayStart(false));
                }
                else
                {
                    StartPlay(false);
                }
            }
        }
    }

    /// <summary>
    /// Skips the cooldown and chance checks; with a positive delayStart it plays in looping mode
    /// after the delay even when loop is false, and with no delay it plays only when loop is true.
    /// </summary>
    public void Playloop()
    {
        if (delayStart > 0)
        {
            StartCoroutine(DelayStart(true));
        }
        else if (loop)
        {
            StartPlay(true);
        }
    }

    [HorizontalGroup("ButtonGroup", 0.33f, Title = "Buttons"), Button(50), GUIColor(1f, 0.3f, 0.3f)]
    public void HardStop()
    {
        StopAllCoroutines();
        // Stops every object the shared asset tracks, which includes objects started through any
        // other controller that uses the same SfxData.
        soundData.TestStop();
        sfxFromThisPlayer.Clear();
    }

    [HorizontalGroup("ButtonGroup", 0.33f, Title = "Buttons"), Button(50), GUIColor(0.3f, 0.5f, 1f)]
    public void ForceFadeOut() {
        // Walks backward so removing entry i leaves the indices still to visit unchanged; the
        // count check skips removal once the list has shrunk to i entries or fewer.
        for (int i = sfxFromThisPlayer.Count - 1; i >= 0; i--) {
            sfxFromThisPlayer[i].StopAllCoroutinesInThis();
            sfxFromThisPlayer[i].StartFadeOut();
            if (sfxFromThisPlayer.Count > i) {
                sfxFromThisPlayer.Remove(sfxFromThisPlayer[i]);
            }
        }
        
        sfxFromThisPlayer.Clear();
    }

    /// <summary>
    /// Destroys the spawned GameObjects at once without fading; an exception in the loop is caught
    /// and also skips the Clear that follows it.
    /// </summary>
    public void ForceStop() {
        try {
            for (int i = 0; i < sfxFromThisPlayer.Count; i++) {
                Destroy(sfxFromThisPlayer[i].gameObject);
            }

            sfxFromThisPlayer.Clear();
        } catch (Exception) {
            
        }
    }

    public void SfxFinished(SfxObject sfxObject) {
        sfxFromThisPlayer.Remove(sfxObject);
    }

    IEnumerator DelayStart(bool looping)
    {
        yield return new WaitForSeconds(delayStart);
        StartPlay(looping);
    }

    void StartPlay(bool looping)
    {
        if (soundData != null && soundData.clips.Length > 0)
        {
            // Test has already started playback with the asset's own fade values by the time the
            // override below writes this controller's values.
            SfxObject sfxObject = soundData.Test();
            sfxObject.controller = this;
            onSfxStart();
            sfxFromThisPlayer.Add(sfxObject);
            if (overrideFade)
            {
                sfxObject.fadeInDuration = FadeInDuration;
                sfxObject.fadeOutDuration = FadeOutDuration;
            }

            if (clipDontDestroyOnLoad)
            {
                DontDestroyOnLoad(sfxObject.gameObject);
            }

            // loop and looping are separate: loop switches the object into looping through
            // EnableLoop, while looping, passed only from Playloop, sets the object's looping flag
            // directly.
            if (loop)
            {
                sfxObject.EnableLoop();
            }

            if (looping)
            {
                sfxObject.looping = true;
            }
        }
        else
        {
            Debug.LogError("Sound Data Missing! Please Check");
        }
    }
    
    IEnumerator CoolDown()
    {
        doneCoolDown = false;
        yield return new WaitForSeconds(coolDown);
        doneCoolDown = true;
    }

    public void onSfxStart()
    {
        OnSfxStart.Invoke();
        OnSfxStartEvent?.Invoke(this);
    }

    public void onFadeInEnd()
    {
        OnFadeInEnd.Invoke();
        OnFadeInEndEvent?.Invoke(this);
    }
    
    public void onFadeOutStart()
    {
        OnFadeOutStart.Invoke();
        OnFadeOutStartEvent?.Invoke(this);
    }

    public void onSfxEnd()
    {
        OnSfxEnd.Invoke();
        OnSfxEndEvent?.Invoke(this);
    }

    public delegate void SfxEvents(SfxController sfxController);
}
