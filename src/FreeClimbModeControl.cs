using Utilities;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FreeClimbModeControl : MonoBehaviour
{
    public SceneField startGrid;

    // Start is called before the first frame update
    void Start()
    {
        // The additive load keeps this scene's objects alive alongside the grid.
        SceneManager.LoadScene(startGrid, LoadSceneMode.Additive);
    }

}
