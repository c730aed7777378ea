/*
 * Defines a sound as an asset: a clip list plus volume, pitch, mixer, fade and trim settings. Test
 * builds a new GameObject carrying an AudioSource and an SfxObject, picks a clip, applies
 * randomized or fixed volume and pitch, starts playback and returns the object; it serves both as
 * an inspector button and as the call SfxController.StartPlay makes. Every spawned object is
 * recorded so TestStop can finish them all, while SfxFinished removes one, and OnValidate clamps
 * negative settings and computes the shortest clip length.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Audio;
using Random = UnityEngine.Random;

[CreateAssetMenu(fileName = "New Sound Object", menuName = "SfxObject")]
public class SfxData : ScriptableObject
{
    /// <summary>
    /// Shared by every caller of Test on this asset, including all controllers that reference it.
    /// </summary>
    private List<SfxObject> audioObjectsPlaying = new List<SfxObject>();

    [TitleGroup("Clips", "If more than one clip, play a random clip from the list")] 
    public AudioClip[] clips;

    [HorizontalGroup("ToggleGroup", 0.5f)] 
    public bool rangeVolume;
    [TitleGroup("Settings")] 
    [ShowIf("rangeVolume")] [MinMaxSlider(0f, 1f, true)] 
    public Vector2 volumeRange = new Vector2(1, 1);
    [HideIf("rangeVolume")][Range(0f,1f)] 
    public float volume = 1;

    [HorizontalGroup("ToggleGroup", 0.5f)] 
    public bool randomPitch;
    [ShowIf("randomPitch")] [MinMaxSlider(-3, 3, true)] 
    public Vector2 pitchRange = new Vector2(1, 1);
    [HideIf("randomPitch")][Range(-3, 3)] 
    public float pitch = 1;
    
    private AudioClip lastPlayedClip;

    [TitleGroup("Advance Settings", "Fade in duration plus fade out duration should be smaller than shortest clip length")] 
    public bool advancedSettings = false;
    [ShowIf("advancedSettings")] public ShuffleMode shuffleMode;
    public enum ShuffleMode { canRepeat, randomUnique }
    [ShowIf("advancedSettings")] 
    public AudioMixerGroup audioMixer;

    [ShowIf("advancedSettings")] [HorizontalGroup("FadeGroup", 0.5f)] 
    public float FadeInDuration = 0f;
    [ShowIf("advancedSettings")] [HorizontalGroup("FadeGroup", 0.5f)]
    public float FadeOutDuration = 0f;
    
    [ShowIf("advancedSettings")][ReadOnly]
    public float shortestClipDuration;

    [ShowIf("advancedSettings")] [HorizontalGroup("TrimGroup", 0.5f)]
    public float TrimHead;
    [ShowIf("advancedSettings")] [HorizontalGroup("TrimGroup", 0.5f)] 
    public float TrimTail;

    [Button(ButtonSizes.Large), GUIColor(0.3f, 1f, 0.3f), HorizontalGroup("ButtonGroup", 0.5f)]
    public SfxObject Test()
    {
        if (clips.Length > 0)
        {
            GameObject sfxGameObject = new GameObject();
            AudioSource newSource = sfxGameObject.AddComponent<AudioSource>();
            SfxObject sfxObject = sfxGameObject.AddComponent<SfxObject>();
            sfxObject.AS = newSource;
            sfxObject.AS.playOnAwake = false;
            sfxObject.gameObject.name = "SFX - " + this.name;

            // Pick a clip
            AudioClip newClip = null;
            // A single clip skips the unique search, which could never find a different clip. The
            // integer Random.Range excludes its upper bound, so the index runs from 0 to Length
            // minus 1.
            if (shuffleMode == ShuffleMode.canRepeat || clips.Length < 2)
            {
                newClip = clips[Random.Range(0, clips.Length)];
            }
            else if (shuffleMode == ShuffleMode.randomUnique)
            {
                bool newClipPicked = false;
                // The search makes at most 20 draws; if every draw matches the last clip, the
                // twentieth draw is kept anyway, so a repeat stays possible, for example about one
                // in a million with two clips since one half to the twentieth power is roughly
                // 0.000001.
                int attempts = 20;
                while (!newClipPicked
                       && attempts > 0)
                {
                    attempts--;
                    newClip = clips[Random.Range(0, clips.Length)];
                    if (newClip != lastPlayedClip)
                    {
                        newClipPicked = true;
                    }
                }
            }
            // Define clip
            newSource.clip = newClip;
            
            // Audio Mixer
            newSource.outputAudioMixerGroup = audioMixer;
            
            // Volume & Pitch Settings
            if (rangeVolume)
            {
                // The float Random.Range includes both ends, so a range of 0.5 to 1 yields any
                // volume in between; volume goes to the SfxObject, while pitch below is set on the
                // AudioSource directly.
                sfxObject.volume = Random.Range(volumeRange.x, volumeRange.y);
            }
            else
            {
                sfxObject.volume = volume;
            }

            if (randomPitch)
            {
                newSource.pitch = Random.Range(pitchRange.x, pitchRange.y);
            }
            else
            {
                newSource.pitch = pitch;
            }

            //Fade Settings
            sfxObject.fadeInDuration = FadeInDuration;
            sfxObject.fadeOutDuration = FadeOutDuration;
            
            //Track if this sfxObject
            audioObjectsPlaying.Add(sfxObject);
            sfxObject.data = this;
            //Play
            sfxObject.PlayOneShot();
            
            // Recorded after playback starts so the next randomUnique pick avoids this clip.
            lastPlayedClip = newClip;
            
            return sfxObject;
        }
        
        Debug.LogError("No clip is attached to this Sound Object");
        return null;
    }
    
    [Button(ButtonSizes.Large), GUIColor(1f, 0.3f, 0.3f), HorizontalGroup("ButtonGroup", 0.5f)]
    public void TestStop()
    {
        for (int i = 0; i < audioObjectsPlaying.Count; i++)
        {
            // Unity's overloaded equality treats destroyed objects as null, so entries whose
            // GameObjects were destroyed elsewhere are skipped.
            if(audioObjectsPlaying[i] != null)
                audioObjectsPlaying[i].OnClipFinished();
        }
        
        audioObjectsPlaying.Clear();
    }

    public void SfxFinished(SfxObject sfxObject) {
        audioObjectsPlaying.Remove(sfxObject);
    }

    private void OnValidate()
    {
        if (FadeInDuration < 0)
        {
            FadeInDuration = 0;
        }

        if (FadeOutDuration < 0)
        {
            FadeOutDuration = 0;
        }

        if (TrimHead < 0)
        {
            TrimHead = 0;
        }

        if (TrimTail < 0)
        {
            TrimTail = 0;
        }

        // The minimum is only computed when the first entry is assigned; a null first entry
        // reports 0 even if later clips exist. For example, lengths 3.2, null and 1.5 give 1.5.
        if (clips.Length > 0 && clips[0] != null)
        {
            shortestClipDuration = clips[0].length;
            
            for (int i = 1; i < clips.Length; i++)
            {
                if(clips[i] != null && clips[i].length < shortestClipDuration)
                {
                    shortestClipDuration = clips[i].length;
                }
            }
        }
        else
        {
            shortestClipDuration = 0;
        }
    }
}
