/*
 * Plays one clip from the AudioSource on the same object through a lifecycle of optional fade-in,
 * play, and then a loop hand-off, an optional fade-out or an immediate finish, after which the
 * object tears itself down. PlayOneShot seeks past the head trim, notifies the controller and
 * starts ClipLifeCycle, which waits in real time until the fade-out point and then picks one of
 * those endings. The fades step the volume every 0.01 seconds and move currentState through the
 * enum. OnClipFinished reports to data and the controller, stops coroutines and destroys the game
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class SfxObject : MonoBehaviour
{
    bool debugMode = false;
    [Sirenix.OdinInspector.ReadOnly]
    public SfxObjectState currentState = SfxObjectState.waiting;
    [Sirenix.OdinInspector.ReadOnly]
    public SfxData data;
    [Sirenix.OdinInspector.ReadOnly]
    public SfxController controller;

    [Sirenix.OdinInspector.ReadOnly]
    public bool loop;
    [Sirenix.OdinInspector.ReadOnly]
    public float volume;

    [Sirenix.OdinInspector.ReadOnly]
    public float fadeInDuration;
    [Sirenix.OdinInspector.ReadOnly]
    public float fadeOutDuration;
    [HideInInspector]
    public AudioSource AS;
    [HideInInspector]
    public bool looping = false;
    /// <summary>
    /// Order used by the code: waiting at creation, fadingIn and then playing set by FadeIn,
    /// fadingOut set by FadeOut, finished set by OnClipFinished.
    /// </summary>
    public enum SfxObjectState
    {
        waiting,

        fadingIn,

        playing,

        fadingOut,

        finished
    }
    void OnDestroy() {
        StopAllCoroutinesInThis();
    }
    [Sirenix.OdinInspector.Button(Sirenix.OdinInspector.ButtonSizes.Small)]
    public void PlayOneShot()
    {
        var AS = GetComponent<AudioSource>();

        // Seeking to data.TrimHead skips the leading trim, and the controller gets onSfxStart
        // before the lifecycle coroutine begins.
        AS.time = data.TrimHead;
        if (controller != null)
        {
            controller.onSfxStart();
        }
        StartCoroutine(ClipLifeCycle());
    }
    public void EnableLoop() {
        loop = true;
    }

  

    IEnumerator ClipLifeCycle()
    {
        
        var AS = GetComponent<AudioSource>();
        AS.Play();
        // Fades only run when both durations together fit within the clip length; a 1s fade-in
        // plus a 1s fade-out passes on a 3s clip but falls to the error branch on a 1.5s clip.
        if(fadeInDuration + fadeOutDuration <= AS.clip.length)
        {
            // A looping instance starts at full volume with no fade-in, as does one whose fade-in
            // duration is zero.
            if (!looping && fadeInDuration > 0)
            {
                AS.volume = 0;
                StartFadeIn();
            }
            else {
                AS.volume = volume;
            }

           

            // Waits in unscaled time until the fade-out should begin, shortened by the tail trim;
            // a 5s clip with a 1s fade-out and a 0.5s tail trim waits 3.5s.
            yield return new WaitForSecondsRealtime(AS.clip.length - fadeOutDuration - data.TrimTail);
            // With loop set, the controller's Playloop is called before onSfxEnd and before this
            // instance finishes, and no fade-out is applied.
            if (loop)
            {
                if (controller != null)
                {
                    controller.Playloop();
                    if(debugMode)Debug.Log("OnSfxEnd");
                    controller.onSfxEnd();
                }
                OnClipFinished();
            }
            else
            {
                if (fadeOutDuration > 0)
                {
                    StartFadeOut();
                }
                else
                {
                    if (controller != null)
                    {
                        if(debugMode)Debug.Log("OnSfxEnd");
                        controller.onSfxEnd();
                    }
                    OnClipFinished();
                }
            }
        }
        else
        {
            Debug.LogError("Fade in and out duration longer than the clip! Please modify if you want fade function.");
            // Without fades, waits the clip length minus the tail trim and then ends directly.
            yield return new WaitForSecondsRealtime(AS.clip.length - data.TrimTail);
            if (controller != null)
            {

                if (debugMode) Debug.Log("OnSfxEnd");
                controller.onSfxEnd();
            }
            OnClipFinished();



        }
      
    }

    IEnumerator FadeIn()
    {

        currentState = SfxObjectState.fadingIn;
        // Starts t at the point on the ramp that matches the current volume, so a fade begun from
        // a partial volume continues from there; from zero volume, t is 0.
        float t = AS.volume / data.volume * fadeInDuration;
      

        while (AS.volume < data.volume)
        {
          
            t += 0.01f;
            // Each step adds 0.01 to t, so with volume 0.8 and fadeInDuration 2 the volume rises
            // by 0.004 per step, clamped to data.volume.
            float newVolume = volume * (t / fadeInDuration);
            if (newVolume > data.volume)
            {
                AS.volume = data.volume;
            }
            else
            {
                AS.volume = newVolume;
            }
            // WaitForSeconds uses scaled time, unlike the realtime waits in ClipLifeCycle.
            yield return new WaitForSeconds(0.01f);
        }
        if(debugMode)Debug.Log("OnFadeInEnd");
        if (controller != null)
        {
            controller.onFadeInEnd();
       
        }
        currentState = SfxObjectState.playing;

    }
    IEnumerator FadeOut()
    {
        // Unity's overloaded null check skips the fade when the component has already been
        // destroyed.
        if (this != null) {
            currentState = SfxObjectState.fadingOut;
            if (debugMode) Debug.Log("OnFadeOutStart");
            if (controller != null)
            {
                controller.onFadeOutStart();
            }


            // Runs the FadeIn ramp backwards: t starts where the current volume sits and drops
            // 0.01 per step until the volume reaches 0, where it is clamped.
            float t = AS.volume / data.volume * fadeOutDuration;

            while (AS.volume > 0)
            {
                t -= 0.01f;
                float newVolume = volume * (t / fadeOutDuration);

                if (newVolume < 0f)
                {
                    AS.volume = 0;
                }
                else
                {
                    AS.volume = newVolume;
                }

                yield return new WaitForSeconds(0.01f);
            }

            if (controller != null)
            {
                if(debugMode)Debug.Log("OnSfxEnd");
                controller.onSfxEnd();
            }
            OnClipFinished();
        }
    }
    public void StartFadeIn()
    {
        StartCoroutine(FadeIn());
    }
    public void StartFadeOut()
    {
        StartCoroutine(FadeOut());
    }
    /// <summary>
    /// Does nothing once the object has been destroyed; otherwise it reports to data and then the
    /// controller before stopping coroutines and destroying, so both see the finished state.
    /// </summary>
    public void OnClipFinished() {
        if (this != null)
        {
            if(debugMode)Debug.Log("OnClipFinished");
            currentState = SfxObjectState.finished;
            data.SfxFinished(this);
            if (controller != null)
            {
                controller.SfxFinished(this);
            }
            StopAllCoroutinesInThis();
            DestroyThis();
        }
    }
    public void StopAllCoroutinesInThis() {
        StopAllCoroutines();

    }
    public void DestroyThis() {
        Destroy(gameObject);
    }
}
