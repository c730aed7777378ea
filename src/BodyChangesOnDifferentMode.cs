/*
 * Fires inspector events at start based on the current scene and game mode from
 * GeneralGameController. The cosmetic event depends on the scene and can fire together with either
 * mode event. The tutorial and free climb events test the same field, so at most one of them
 * fires.
 */
using UnityEngine;
using UnityEngine.Events;
public class BodyChangesOnDifferentMode : MonoBehaviour
{
    public UnityEvent OnTutorial;
    public UnityEvent OnCosmetic;
    public UnityEvent OnFreeClimb;
    // Start is called before the first frame update
    void Start()
    {
        if (GeneralGameController.instance.currentScene == GeneralGameController.Scene.cosmetic)
        {
            OnCosmetic.Invoke();
        }
        if (GeneralGameController.instance.gameMode == GeneralGameController.GameMode.tutorial)
        {
            OnTutorial.Invoke();
        }
        if (GeneralGameController.instance.gameMode == GeneralGameController.GameMode.freeClimb)
        {
            OnFreeClimb.Invoke();
        }
    }
}
