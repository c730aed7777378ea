/*
 * Streams scenes in and out around the BodyReferences object found at Start. Every second, a
 * coroutine measures the distance from that body to this object. Within 6 units, each neighbouring
 * scene not yet loaded is loaded additively; beyond 15 units, this object's own scene is unloaded.
 * In between nothing changes, so a body near one boundary does not make scenes flicker in and out.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Utilities;

public class LoadNeighbourScenes : MonoBehaviour
{
    Transform body;

    public Scene thisScene;
    public Scene[] neighbourScenes;


    private WaitForSeconds delay = new WaitForSeconds(1);
    private float dist;
    float loadDist = 6;
    float unloadDist = 15;

    // Start is called before the first frame update
    void Start()
    {
        body = FindObjectOfType<BodyReferences>().transform;

        StartCoroutine(DelayCheck());
    }

    private void OnDestroy()
    {
        StopAllCoroutines();
    }

    IEnumerator DelayCheck()
    {
        yield return delay;

        CheckLoadUnload();

        // Each check schedules the next by restarting the coroutine, and OnDestroy ends the chain.
        StartCoroutine(DelayCheck());
    }

    void CheckLoadUnload()
    {
        if (body != null)
        {
            dist = (body.position - transform.position).magnitude;

            if (dist <= loadDist)
            {
                for (int i = 0; i < neighbourScenes.Length; i++)
                {
                    //Check we haven't already loaded the neighbouring scene
                    if (!isScene_CurrentlyLoaded(neighbourScenes[i].name))
                    {
                        SceneManager.LoadSceneAsync(neighbourScenes[i].name, LoadSceneMode.Additive);
                    }
                }
            }
            else if (dist > unloadDist)
            {
                SceneManager.UnloadSceneAsync(thisScene.name);
            }
        }
    }

    /// <summary>
    /// Compares the name against every currently loaded scene, so a scene already present is not
    /// loaded twice.
    /// </summary>
    bool isScene_CurrentlyLoaded(string sceneName_no_extention)
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name == sceneName_no_extention)
            {
                return true;
            }
        }
        return false;
    }

}
