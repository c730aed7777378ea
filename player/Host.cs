using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>Starts the game the way the Unity player would: project settings, scenes, first load.</summary>
public static class Host
{
    /// <summary>The project's assets that the inspector's Button command can reach by name.</summary>
    public static readonly List<Object> assets = new List<Object>();

    public static void Start(int scene)
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Step();
    }
}
