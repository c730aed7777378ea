/*
 * Pairs a serializable scene reference that converts to its stored name with a component that
 * loads scenes by build index, optionally preloading the main scene at Start and activating it
 * only when LoadMainMenu runs.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Utilities;

namespace Utilities
{
    [System.Serializable]
    public class SceneField
    {
        [SerializeField]
        private Object sceneAsset;
        [SerializeField]
        private string sceneName = string.Empty;

        public string SceneName
        {
            get
            {
                return sceneName;
            }
        }


        public string SceneAsset
        {
            get
            {
                // Throws when no scene asset is assigned.
                return sceneAsset.name;
            }
        }


        // implicit cast: you can treat SceneField as if it's a string
        public static implicit operator string(SceneField sceneField)
        {
            return sceneField.SceneName;
        }
    }
}

public class SceneLoader : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives this component, and a later Start on any loader replaces it.
    /// </summary>
    private static AsyncOperation asyncLoad = null;

    public int MainScene;
    public int CosmeticSceneID;
    public bool preloadMainSceneOnAwake = true;

    private void Start()
    {
        if (preloadMainSceneOnAwake)
        {
            asyncLoad = SceneManager.LoadSceneAsync(MainScene);
            asyncLoad.allowSceneActivation = false;
        }
    }

    //Called by interface
    public void LoadMainMenu()
    {
        if (GeneralGameController.instance != null)
        {
            // Going to the main scene also sets the controller's mode and current scene to free
            // climb.
            GeneralGameController.instance.gameMode = GeneralGameController.GameMode.freeClimb;
            GeneralGameController.instance.currentScene = GeneralGameController.Scene.freeClimb;
        }

        if (preloadMainSceneOnAwake)
        {
            // Requires Start to have run; the held load then activates as soon as it finishes.
            asyncLoad.allowSceneActivation = true;
        }
        else
        {
            SceneManager.LoadScene(MainScene);
        }
    }

    //To be called by interface
    public void LoadCosmeticScene()
    {
        if (GeneralGameController.instance != null)
        {
            GeneralGameController.instance.currentScene = GeneralGameController.Scene.cosmetic;
        }
        SceneManager.LoadScene(CosmeticSceneID, LoadSceneMode.Single);
    }
}
