/*
 * Shows or hides a set of UIController objects together, either from inspector buttons or once in
 * Awake.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class CallUIShowHide : MonoBehaviour
{
    public bool ShowObjsOnAwake = false, DisableObjsOnAwake = false;
    public UIController[] objs;

    // Use this for initialization
    void Awake()
    {
        // ShowObjsOnAwake wins if both flags are set. The disable branch deactivates the objects
        // directly instead of calling Hide.
        if (ShowObjsOnAwake)
        {
            CallShow();
        }
        else if (DisableObjsOnAwake == true)
        {
            for (int i = 0; i < objs.Length; i++)
            {
                objs[i].gameObject.SetActive(false);
            }
        }
    }

    [Button]
    [PropertyTooltip("CallHide")]
    public void CallHide()
    {
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].Hide();
        }
    }

    [Button]
    [PropertyTooltip("CallShow")]
    public void CallShow()
    {
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i].Show();
        }
    }
}
