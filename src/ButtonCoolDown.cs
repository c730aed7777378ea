/*
 * Makes a Button non-interactable for coolDownDuration seconds after each click, and re-enables it
 * when the object is disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Button))]
public class ButtonCoolDown : MonoBehaviour
{
    public float coolDownDuration;

    // Use this for initialization
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClickButton);
    }

    public void OnClickButton()
    {
        // A coroutine cannot start on an inactive object, so the button is only locked when the
        // cooldown can run.
        if (gameObject.activeInHierarchy)
        {
            GetComponent<Button>().interactable = false;
            StartCoroutine(CoolDownButton(coolDownDuration));
        }
    }

    IEnumerator CoolDownButton(float duration)
    {
        yield return new WaitForSeconds(duration);
        GetComponent<Button>().interactable = true;
    }

    /// <summary>
    /// Deactivating the object stops the cooldown coroutine, so the button is re-enabled here
    /// rather than left locked.
    /// </summary>
    private void OnDisable()
    {
        if (GetComponent<Button>() != null)
        {
            GetComponent<Button>().interactable = true;
        }
    }
}
