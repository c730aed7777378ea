/*
 * Controls a coloured dot that limbs can pin to. It picks its colour from a palette, by index or
 * at random with some colours excluded, and pushes it to its renderers and CopyColorTarget
 * children. Pinning starts an optional countdown; when it runs out, or when a timed dot is
 * unpinned with no time left, the limb is released and pushed away and the dot becomes
 * non-interactable for a short cooldown. Reset is the shared rollback that stops coroutines,
 * refills the timer and clears the limb, so coroutines meant to outlive it are started after it.
 * Separately, the dot follows combo state from ComboDetector's static events and from
 * GameController, firing UnityEvents by whether its colour matches and whether it has been used.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class Dot : MonoBehaviour
{
    /// <summary>
    /// Scratch list, rebuilt on each random colour pick in DisplayColour.
    /// </summary>
    private List<Color> filteredColorList = new List<Color>();

    public TextMeshProUGUI comboText;

    [HideInInspector]
    public bool isInteractable = true;

    // Warning: time is multiplied by 1.5

    public int lifetime;
    public bool dontDoCombo;

    /// <summary>
    /// Index into randomColors; DisplayColour overwrites it when giveRandomColorOnStart is set.
    /// </summary>
    public int colorID;

    // What random colors available
    [ColorPalette]
    public Color[] randomColors;
    // What colors are filter out of random colors
    [ColorPalette]
    public Color[] ignoreTheseColorsOnRandom;

    // Set this Dot to give random color on start
    public bool giveRandomColorOnStart;

    /// <summary>
    /// Limb currently pinned here; Reset clears it, so PinTimeout uses it before resetting.
    /// </summary>
    public FollowTarget pinnedLimb;

    [HideInInspector]
    public float cooldowntime = .5f;

    [FoldoutGroup("Events")]

    public UnityEvent OnPinned;
    [FoldoutGroup("Events")]
    public UnityEvent OnExitPinned;
    [FoldoutGroup("Events")]
    public UnityEvent PinTimeOut;
    [FoldoutGroup("Events")]
    public UnityEvent OnHover_ControlledLimb;
    [FoldoutGroup("Events")]
    public UnityEvent OnHover_LoseLimb;
    [FoldoutGroup("Events")]
    public UnityEvent OnHoverExit_ControlledLimb;
    [FoldoutGroup("Events")]
    public UnityEvent OnHoverExit_LoseLimb;
    [FoldoutGroup("Events")]
    public UnityEvent OnDotUsedForCombo;
    [FoldoutGroup("Events")]
    public UnityEvent OnComboStartsSameColorNotUsed;
    [FoldoutGroup("Events")]
    public UnityEvent OnComboEnds;
    [FoldoutGroup("Events")]
    public UnityEvent OnComboEndsAllDot;
    [FoldoutGroup("Events")]
    public UnityEvent OnComboOnThis;
    [FoldoutGroup("Events")]
    public UnityEvent alertPredettach;

    [HideInInspector]
    private float currentTime;

    [Header("Reference")]
    public TextMeshProUGUI TimeFont;
    public UIController pulse;
    public GameObject isActive;
    public Image fill;

    [Header("Image reference, either of these")]

    public Image colRef;
    public SpriteRenderer colRefS;

    /// <summary>
    /// Whether this dot already took part in the current combo; Init clears it.
    /// </summary>
    public bool comboUsed;

    private CopyColorTarget[] copyScripts;

    /// <summary>
    /// ComboDetector's events are static, so every Dot hears every combo event and decides for
    /// itself whether it matches; OnDestroy removes these handlers so destroyed dots do not stay in
    /// the static invocation lists.
    /// </summary>
    private void Awake()
    {

        ComboDetector.OnComboStart += ComboDetector_OnComboStart;

        ComboDetector.OnComboContinue += ComboDetector_OnComboContinue;

        ComboDetector.OnComboEnd += ComboDetector_OnComboEnd;

    }

    private void Start()
    {

        Init();

    }
    /// <summary>
    /// Re-runs Init when the component is edited in the inspector, so colour and timer text update;
    /// with random colour on, each edit rolls a new colour.
    /// </summary>
    private void OnValidate()
    {
        Init();
    }

    /// <summary>
    /// Applies the same matching as CheckComboUI, but reads GameController's current combo state
    /// instead of an event argument, and has no colorID 6 exclusion.
    /// </summary>
    private void OnEnable()
    {

        if (GameController.instance != null && GameController.instance.combo != null && GameController.instance.combo.inCombo && GameController.instance.combo.comboColorID == colorID)
        {
            if (!comboUsed)
            {
                OnComboStartsSameColorNotUsed.Invoke();
            }
            else
            {
                OnDotUsedForCombo.Invoke();
            }
        }
        else
        {
            OnComboEndsAllDot.Invoke();
        }

    }

    private void OnDestroy()
    {

        ComboDetector.OnComboStart -= ComboDetector_OnComboStart;

        ComboDetector.OnComboContinue -= ComboDetector_OnComboContinue;

        ComboDetector.OnComboEnd -= ComboDetector_OnComboEnd;

    }

    private void ComboDetector_OnComboStart(FollowTarget limb, Dot dot)
    {
        CheckComboUI(limb, dot);
    }

    private void ComboDetector_OnComboContinue(FollowTarget limb, Dot dot)
    {

        CheckComboUI(limb, dot);
    }

    /// <summary>
    /// A combo dot of the same colorID, other than 6, shows this dot as still available or already
    /// used; any other dot, null included, shows the all-dots end state.
    /// </summary>
    private void CheckComboUI(FollowTarget limb, Dot dot)
    {
        if (dot != null && dot.colorID == this.colorID && dot.colorID != 6)
        {
            if (!comboUsed)
            {
                OnComboStartsSameColorNotUsed.Invoke();
            }
            else
            {
                OnDotUsedForCombo.Invoke();
            }
        }
        else
        {
            OnComboEndsAllDot.Invoke();
        }
    }

    /// <summary>
    /// Only the dot the combo ended on fires OnComboEnds; every dot then refreshes its combo
    /// visuals.
    /// </summary>
    private void ComboDetector_OnComboEnd(FollowTarget limb, Dot dot)
    {
        if (dot == this)
        {
            OnComboEnds.Invoke();
        }
        CheckComboUI(limb, dot);
    }


    /// <summary>
    /// Colour is set first, then Reset refills the timer and redraws the text through ShowTimer.
    /// </summary>
    public virtual void Init()
    {

        DisplayColour();
        comboUsed = false;
        Reset();
    }

    /// <summary>
    /// Re-centres the text and shows the lifetime, or leaves it blank for a dot with no lifetime.
    /// </summary>
    public void ShowTimer()
    {
        if (TimeFont != null)
        {
            TimeFont.gameObject.SetActive(true);

            TimeFont.rectTransform.anchoredPosition = Vector2.zero;

            // if lifetime is greater than 0 / if Dot is not permanent, the dot will display countdown / Lifetime
            if (lifetime > 0)
                TimeFont.text = lifetime.ToString();
            else TimeFont.text = string.Empty;
        }
    }

    /// <summary>
    /// Applies the colour to whichever of the Image and SpriteRenderer is assigned, then to every
    /// CopyColorTarget found under this object, inactive ones included.
    /// </summary>
    public void SetColor(Color col)
    {
        if (colRef != null)
        {
            colRef.color = col;
        }
        if (colRefS != null)
        {
            colRefS.color = col;
        }
        copyScripts = GetComponentsInChildren<CopyColorTarget>(true);
        for (int i = 0; i < copyScripts.Length; i++)
        {
            copyScripts[i].SetColor(col);
        }
    }



    [Button(ButtonSizes.Small)]
    public void DisplayColour()
    {
        // Example: randomColors red, green, blue with green ignored leaves red, blue; a pick of 1
        // is blue, which maps back to colorID 2 in randomColors.
        if (giveRandomColorOnStart)
        {
            filteredColorList.Clear();
            for (int i = 0; i < randomColors.Length; i++)
            {
                filteredColorList.Add(randomColors[i]);
            }

            // Walks backwards so removing an entry does not shift the entries still to be checked.
            for (int i = filteredColorList.Count - 1; i >= 0; i--)
            {
                for (int j = 0; j < ignoreTheseColorsOnRandom.Length; j++)
                {
                    if (filteredColorList[i] == ignoreTheseColorsOnRandom[j])
                    {
                        filteredColorList.Remove(filteredColorList[i]);
                        break;
                    }
                }
            }

            // The integer Range excludes its upper bound, so the pick is an index into the
            // filtered list.
            colorID = UnityEngine.Random.Range(0, filteredColorList.Count);

            // Maps the filtered index back to the first equal colour in randomColors, so colorID
            // refers to the full array.
            for (int i = 0; i < (randomColors.Length); i++)
            {
                if (randomColors[i] == filteredColorList[colorID])
                {
                    colorID = i;
                    break;
                }
            }

            SetColor(randomColors[colorID]);

        }
        else if (colorID >= 0 && colorID < randomColors.Length)
            SetColor(randomColors[colorID]);

        else Debug.LogError("ColorID out of range. Change it or enable random color on start.");
    }

    /// <summary>
    /// Set the lifetime.
    /// </summary>
    /// <param name="time">The lifetime.</param>
    public void SetTime(int time)
    {
        lifetime = time;
        ShowTimer();
    }

    public void Pinned(FollowTarget limb)
    {
        // Reset comes first: it stops any running countdown or cooldown and refills currentTime,
        // so each pin starts from the full time before the new countdown begins.
        Reset();

        pinnedLimb = limb;
        isActive.SetActive(true);

        pulse.Show();


        // For Dots with limited time. If Dot is Permanent, the dot will never timeout
        if (lifetime > 0)
        {
            // Hides the number while the fill bar shows the remaining time.
            TimeFont.gameObject.SetActive(false);

            StartCoroutine(CountDown());
        }

        // Effect when the Dot is pinned easy access for visual effect
        PinnedEffect();

        // Event if the Dot pinned by any limb, specially for sound. Method inside inspector
        OnPinned.Invoke();
    }

    public virtual void PinnedEffect()
    {

    }

    /// <summary>
    /// currentTime falls by half the frame time, so the countdown runs at half speed: lifetime 4
    /// gives currentTime 6, which takes about 12 seconds, while the fill shows currentTime over
    /// that full 6. If the countdown already starts at 1.5 or below, the pre-detach alert is
    /// suppressed.
    /// </summary>
    private IEnumerator CountDown()
    {
        bool triggeredPredettach = false;
        if (currentTime <= 1.5f)
        {
            triggeredPredettach = true;
        }
        while (currentTime > 0f)
        {
            currentTime -= Time.deltaTime / 2;

            // We multiply the time by 1.5. because this game is meant to be very fast
            float totalTime = lifetime * 1.5f;

            // Visual cue that the Dot is about to expire in 1.5 seconds
            if (currentTime <= 1.5f && !triggeredPredettach)
            {
                triggeredPredettach = true;
                alertPredettach.Invoke();
            }

            // Reducing the fill amount for visual cue on pinned Dots
            fill.fillAmount = (currentTime / totalTime);

            if (!fill.gameObject.activeSelf)
                fill.gameObject.SetActive(true);

            yield return null;
        }
        //if current time reached 0 or below run the Pintimeout funtction
        PinTimeout();
    }

    /// <summary>
    /// Method for when pinned Dot unpinned
    /// </summary>
    public void Unpin()
    {
        // Dots with no lifetime, and timed dots with time left, reset and go into cooldown; a
        // timed dot whose time has run out is handled as a timeout.
        UnPinnedEffect();

        // if dot has a lifetime, the dot will not reset, but be on cooldowntime
        if (lifetime > 0)
        {
            // Display the left over time and the dot no longer in pinned state
            if (currentTime > 0)
            {
                TimeFont.text = Mathf.CeilToInt(currentTime).ToString();

                Reset();
                // Started after Reset, since Reset stops all coroutines and would cancel it.
                StartCoroutine(CoolDownOnTimeOut());

                OnExitPinned.Invoke();
            }
            // else if current time reached 0 or below run the Pintimeout funtction
            else
            {
                PinTimeout();
            }
        }
        else
        {
            OnExitPinned.Invoke();
            Reset();
            StartCoroutine(CoolDownOnTimeOut());
        }
    }

    public virtual void UnPinnedEffect()
    {
    }

    public void PinTimeout()
    {
        // Detaches the limb through its LimbsControl and pushes it away before Reset, because
        // Reset clears pinnedLimb; the cooldown starts last for the same reason as in Unpin.
        UnPinnedEffect();
        if (pinnedLimb != null)
        {
            pinnedLimb.OnTimeoutDettach.Invoke();
            pinnedLimb.body.GetComponent<LimbsControl>().Release(false, pinnedLimb);

            AddExploForce(pinnedLimb);
        }
        Reset();
        PinTimeOut.Invoke();
        StartCoroutine(CoolDownOnTimeOut());
    }

    public void AddExploForce(FollowTarget limb)
    {
        // Impulse along the direction from the dot to the limb, scaled by the body's
        // timeOutExplosiveForce.
        limb.GetComponent<Rigidbody2D>().AddForce((limb.transform.position - transform.position).normalized * limb.body.timeOutExplosiveForce, ForceMode2D.Impulse);
    }

    /// <summary>
    /// Cooldown for the Dot once it timeout
    /// </summary>
    /// <returns></returns>
    private IEnumerator CoolDownOnTimeOut()
    {
        isInteractable = false;
        yield return new WaitForSeconds(cooldowntime);
        isInteractable = true;
    }

    /// <summary>
    /// Reset Dot for Respawn
    /// </summary>
    public void Reset()
    {
        // Stops both CountDown and CoolDownOnTimeOut, so callers start any new coroutine after
        // this.
        StopAllCoroutines();
        currentTime = lifetime * 1.5f;
        if (isActive != null) isActive.SetActive(false);

        if (fill != null)
            fill.fillAmount = 1f;

        pinnedLimb = null;

        isInteractable = true;

        ShowTimer();

    }

    public void SetComboUsed()
    {
        // Fires OnDotUsedForCombo only on the first call, until Init clears comboUsed.
        if (!comboUsed)
        {
            comboUsed = true;
            OnDotUsedForCombo.Invoke();
        }
    }

    public void Combo(int count)
    {
        // Fires OnComboOnThis and, if a combo text is assigned, shows the count there.
        OnComboOnThis.Invoke();
        if (comboText != null)
        {
            comboText.text = count.ToString();
        }

    }

    public void DebugIt()
    {
        Debug.Log("blah");
    }
}
