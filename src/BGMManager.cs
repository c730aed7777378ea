/*
 * Plays background music from SfxController tracks: intro, menu, revive, dying and true-death
 * tracks, plus an ordered list of gameplay tracks. Update raises a target index each time the body
 * climbs another m_amountToClimbPerBGM units, and CheckForTransition moves one gameplay track
 * forward when that target runs ahead. The death flag blocks the transition methods, and
 * m_dyingState, set by MusicRevive and MusicTruDeath, chooses what DeathCheck plays.
 */
using UnityEngine;

public class BGMManager : MonoBehaviour
{
    /// <summary>
    /// With the defaults m_nextIndex starts at 0, so the body needs two height steps before 1 &lt;
    /// 2 holds and the first track changes.
    /// </summary>
    public int m_currIndex = 1;
    public int m_nextIndex;
    public float m_nextHeight;
    public float m_amountToClimbPerBGM = 7.5f;

    public int m_musicIndex;
    public SfxController m_introBGM;

    public SfxController m_reviveBGM;
    public SfxController m_menuBGM;

    public SfxController m_dyingBGM;
    public SfxController m_truDeathBGM;

    private bool m_allowTransitionOutOfMenu;
    private bool m_isDeath;

    [System.Serializable]
    public struct MusicBGM
    {
        public SfxController bgm;
        public bool isTransition;
    }

    public MusicBGM[] m_musicBGMs;

    /// <summary>
    /// Stays 0 until MusicRevive sets 1 or MusicTruDeath sets 2; DeathCheck turns 1 into 3, which
    /// marks that a revive happened.
    /// </summary>
    private int m_dyingState;

    // Use this for initialization
    void Start()
    {
        m_introBGM.Play();
    }

    void OnDestroy()
    {
        ForceFadeOutAllMusic();
    }

	// Update is called once per frame
	void Update ()
    {
		if(GameController.instance.body != null)
        {
            // The index rises by at most one step per frame. With a 7.5 step and the body at y =
            // 2, SetupBody sets the threshold to 9.5, and reaching it sets m_nextIndex to 1 and
            // the threshold to 17.
            if(GameController.instance.body.transform.position.y >= m_nextHeight)
            {
                m_nextIndex++;
                m_nextHeight += m_amountToClimbPerBGM;
            }
        }
        else
        {
            Debug.Log("No Instance!");
        }
	}

    public void SetupBody()
    {
        if (GameController.instance.body != null)
        {
            m_nextHeight = GameController.instance.body.transform.position.y + m_amountToClimbPerBGM;
        }
        else
        {
            Debug.Log("No Instance!");
        }
    }

    public void SetMenuTransitionPermission()
    {
        m_allowTransitionOutOfMenu = true;
    }

    public void SetDeathPermission(bool _isDeath)
    {
        m_isDeath = _isDeath;
    }

    public void TransitionOutOfIntro()
    {
        if (m_isDeath)
            return;

        m_menuBGM.Play();
    }

    public void TransitionOutOfRevive()
    {
        if (m_isDeath)
            return;

        StartMusic();
    }

    public void TransitionOutOfMenu()
    {
        if (m_isDeath)
            return;

        // Nothing plays until SetMenuTransitionPermission has run.
        if (m_allowTransitionOutOfMenu)
        {
            m_menuBGM.loop = false;
            m_musicBGMs[m_musicIndex].bgm.Play();
        }
    }

    public void CheckForTransition()
    {
        if (m_isDeath)
            return;

        // A transition entry hands over to the next entry whatever the height.
        if (m_musicBGMs[m_musicIndex].isTransition)
        {
            m_musicIndex++;
            m_musicBGMs[m_musicIndex].bgm.Play();
        }
        else if(m_currIndex < m_nextIndex && m_musicIndex + 1 < m_musicBGMs.Length)
        {
            // Every other track, the current one included, is unlooped and faded.
            for(int i = 0; i < m_musicBGMs.Length; i++)
            {
                if(i == m_musicIndex + 1)
                {
                    //We wanna play it
                    m_musicBGMs[i].bgm.loop = true;
                    m_musicBGMs[i].bgm.Play();
                }
                else
                {
                    //We gotta kill these
                    m_musicBGMs[i].bgm.loop = false;
                    m_musicBGMs[i].bgm.ForceFadeOut();
                }

            }
            m_musicIndex++;
            // Copying m_nextIndex means several height steps gained between calls still advance
            // only one track.
            m_currIndex = m_nextIndex;
        }
    }

    public void StartMusic()
    {
        m_musicBGMs[m_musicIndex].bgm.Play();
    }

    public void HardStopAllMusic()
    {
        Debug.Log("HardStop");

        m_introBGM.HardStop();
        m_menuBGM.HardStop();
        m_dyingBGM.HardStop();

        for (int i = 0; i < m_musicBGMs.Length; i++)
        {
            m_musicBGMs[i].bgm.HardStop();
        }
    }

    /// <summary>
    /// Leaves the dying, revive and true-death tracks alone.
    /// </summary>
    public void ForceFadeOutAllMusic()
    {
        Debug.Log("ForceFadeOut");

        m_introBGM.ForceFadeOut();

        m_menuBGM.loop = false;
        m_menuBGM.ForceFadeOut();

        for (int i = 0; i < m_musicBGMs.Length; i++)
        {
            m_musicBGMs[i].bgm.loop = false;
            m_musicBGMs[i].bgm.ForceFadeOut();
        }
    }

    public void DyingMusic()
    {
        Debug.Log("DyingMusic");

        ForceFadeOutAllMusic();

        m_dyingBGM.Play();
    }

    public void DeathCheck()
    {
        // State 3 matches no case, so DeathCheck plays nothing after a revive.
        switch (m_dyingState)
        {
            case 0:
                m_dyingBGM.Play();
                break;
            case 1:
                Debug.Log("RevivePlay");

                SetDeathPermission(false);
                m_musicBGMs[m_musicIndex].bgm.loop = true;
                m_dyingState = 3;
                m_reviveBGM.Play();               
                break;
            case 2:
                Debug.Log("TruDeathMusic");

                m_truDeathBGM.Play();
                break;
        }
    }

    public void MusicTruDeath()
    {
        // After a revive, a death fades everything and plays true death at once; otherwise state 2
        // waits for DeathCheck.
        if(m_dyingState == 3)
        {
            ForceFadeOutAllMusic();
            m_truDeathBGM.Play();
        }
        else
        {
            m_dyingState = 2;
        }
    }

    public void MusicRevive()
    {
        m_dyingState = 1;
    }

}
