using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Follows the body's pins. Pins on different dots of one colour make a chain, which becomes a
/// combo at its second dot. A pin on another colour, or no pinned limb left on the chain's colour,
/// ends it. Dots of colour 6 and dots with dontDoCombo take no part.
/// </summary>
public class ComboDetector : MonoBehaviour
{
    public delegate void ComboDot(FollowTarget limb, Dot dot);
    public static event ComboDot OnComboStart;
    public static event ComboDot OnComboContinue;
    public static event ComboDot OnComboEnd;

    public delegate void ComboCount(int count, Color color);
    /// <summary>
    /// Raised each time a combo grows longer than any earlier one of this body's run.
    /// </summary>
    public static event ComboCount OnCombo;

    public bool inCombo;
    public int comboColorID;

    BodyReferences body;
    List<Dot> chain = new List<Dot>();
    int longestCombo;

    void Awake()
    {
        body = GetComponent<BodyReferences>();
    }

    void OnEnable()
    {
        LimbsControl.OnLockPin += LimbsControl_OnLockPin;
        LimbsControl.OnUnlockPin += LimbsControl_OnUnlock;
        LimbsControl.OnUnlockTimedOut += LimbsControl_OnUnlock;
    }

    void OnDisable()
    {
        LimbsControl.OnLockPin -= LimbsControl_OnLockPin;
        LimbsControl.OnUnlockPin -= LimbsControl_OnUnlock;
        LimbsControl.OnUnlockTimedOut -= LimbsControl_OnUnlock;
    }

    void LimbsControl_OnLockPin(FollowTarget limb, Dot dot)
    {
        // A pin with the pin-anywhere cheat has no dot.
        if (dot == null || dot.colorID == 6 || dot.dontDoCombo)
        {
            return;
        }

        if (chain.Count > 0 && dot.colorID == comboColorID)
        {
            if (chain.Contains(dot))
            {
                return;
            }

            chain.Add(dot);
            chain[0].SetComboUsed();
            dot.SetComboUsed();
            dot.Combo(chain.Count);

            if (!inCombo)
            {
                inCombo = true;
                if (OnComboStart != null)
                {
                    OnComboStart(limb, dot);
                }
            }
            else if (OnComboContinue != null)
            {
                OnComboContinue(limb, dot);
            }

            if (chain.Count > longestCombo)
            {
                longestCombo = chain.Count;
                if (OnCombo != null)
                {
                    OnCombo(longestCombo, dot.randomColors[dot.colorID]);
                }
            }

            ComboAchievements comboAch = FindObjectOfType<ComboAchievements>();
            if (comboAch != null)
            {
                comboAch.CheckComboAchievements(chain.Count);
            }
        }
        else
        {
            EndCombo(limb, dot);
            comboColorID = dot.colorID;
            chain.Add(dot);
        }
    }

    /// <summary>
    /// The limb being unpinned has its pin disabled already, so only the other limbs count.
    /// </summary>
    void LimbsControl_OnUnlock(FollowTarget limb, Dot dot)
    {
        if (chain.Count == 0)
        {
            return;
        }

        for (int i = 0; i < body.limbs.Length; i++)
        {
            FollowTarget other = body.limbs[i].followScripts;
            if (other.pin.enabled && other.pinnedDot != null && other.pinnedDot.colorID == comboColorID)
            {
                return;
            }
        }

        EndCombo(limb, null);
    }

    /// <summary>
    /// The chain's dots become usable again for a later chain. dot is the pin that ended the
    /// combo, or null when the chain was lost.
    /// </summary>
    void EndCombo(FollowTarget limb, Dot dot)
    {
        for (int i = 0; i < chain.Count; i++)
        {
            chain[i].comboUsed = false;
        }
        chain.Clear();

        if (inCombo)
        {
            inCombo = false;
            if (OnComboEnd != null)
            {
                OnComboEnd(limb, dot);
            }
        }
    }
}
