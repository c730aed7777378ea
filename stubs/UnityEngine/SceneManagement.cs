// Stand-in for Unity's SceneManager: the host registers a builder per build index (Engine.RegisterScene);
// loading runs it at the start of the next frame, as Unity loads a scene on the next frame.
using System;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's scene loading. Each load hands the engine host an AsyncOperationLoad, and
    /// each Advance raises its progress by 0.3, up to 0.9. Unloading finishes before the call
    /// returns.
    /// </summary>
    public class AsyncOperation : YieldInstruction
    {
        public float progress { get; protected set; }
        public bool isDone { get; protected set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
        /// <summary>
        /// A handler added after completion never runs in this stub, whereas Unity calls it at
        /// once.
        /// </summary>
        public event Action<AsyncOperation> completed;

        protected void Complete()
        {
            progress = 1f;
            isDone = true;
            completed?.Invoke(this);
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public Scene(int index) { buildIndex = index; }

        public int buildIndex { get; }
        public string name => Engine.SceneName(buildIndex);
        public bool isLoaded => Engine.loadedScenes.Contains(buildIndex);
        public bool IsValid() => buildIndex >= 0;

        public static bool operator ==(Scene a, Scene b) => a.buildIndex == b.buildIndex;
        public static bool operator !=(Scene a, Scene b) => a.buildIndex != b.buildIndex;
        public override bool Equals(object other) => other is Scene s && s.buildIndex == buildIndex;
        public override int GetHashCode() => buildIndex;
    }

    /// <summary>A scene load that takes a few frames, holds at 0.9 while activation is not allowed.</summary>
    public sealed class AsyncOperationLoad : AsyncOperation
    {
        internal readonly int sceneIndex;
        internal readonly bool additive;

        internal AsyncOperationLoad(int index, bool additive, bool immediate)
        {
            sceneIndex = index;
            this.additive = additive;
            progress = immediate ? 0.9f : 0f;
        }

        internal bool Advance()
        {
            progress = Mathf.Min(0.9f, progress + 0.3f);
            return progress >= 0.9f && allowSceneActivation;
        }

        internal void Finish() => Complete();

        internal void Unloaded() => Complete();
    }

    public static class SceneManager
    {
        public static int sceneCountInBuildSettings => Engine.SceneCount;
        public static int sceneCount => Engine.loadedScenes.Count;

        public static Scene GetActiveScene() => new Scene(Engine.ActiveScene);
        public static Scene GetSceneAt(int index) => new Scene(Engine.loadedScenes[index]);
        /// <summary>
        /// Any index from zero up gives a valid scene here, loaded or not, unlike Unity, where a
        /// scene that is not loaded is invalid.
        /// </summary>
        public static Scene GetSceneByBuildIndex(int index) => new Scene(index);

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(string sceneName) => LoadScene(Engine.SceneIndex(sceneName), LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(Engine.SceneIndex(sceneName), mode);

        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) =>
            Engine.QueueLoad(new AsyncOperationLoad(sceneBuildIndex, mode == LoadSceneMode.Additive, true));

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(Engine.SceneIndex(sceneName), LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(Engine.SceneIndex(sceneName), mode);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            AsyncOperationLoad op = new AsyncOperationLoad(sceneBuildIndex, mode == LoadSceneMode.Additive, false);
            Engine.QueueLoad(op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            Engine.Unload(sceneBuildIndex);
            AsyncOperationLoad op = new AsyncOperationLoad(sceneBuildIndex, true, true);
            op.Unloaded();
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(Engine.SceneIndex(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene) => UnloadSceneAsync(scene.buildIndex);
    }
}
