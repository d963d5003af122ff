// Stand-in of the Tapjoy SDK: runtime callbacks, the Unity bindings it is handed, and placements.
using System;
using UnityEngine.SceneManagement;

namespace TapjoyUnity
{
    public abstract class TapjoyRuntimeCallbacks
    {
        public abstract string GetFyberUserId();
    }

    /// <summary>
    /// A content placement (e.g. the offerwall): requested content is ready at once.
    /// </summary>
    public class TJPlacement
    {
        /// <summary>
        /// Name of the placement whose content was shown last.
        /// </summary>
        public static string ShownPlacement { get; set; }

        private readonly string _name;
        private bool _contentReady;

        private TJPlacement(string name)
        {
            _name = name;
        }

        public static TJPlacement CreatePlacement(string placementName)
        {
            return new TJPlacement(placementName);
        }

        public void RequestContent()
        {
            _contentReady = true;
        }

        public bool IsContentReady()
        {
            return _contentReady;
        }

        public void ShowContent()
        {
            if (_contentReady)
            {
                ShownPlacement = _name;
            }
        }
    }
}

namespace TapjoyUnity.Internal
{
    public static class ApiBindingAndroid
    {
        public static bool Installed { get; private set; }

        public static void Install()
        {
            Installed = true;
        }
    }
}

namespace TapjoyUnity.Internal.UnityCompat
{
    public class SceneCompat
    {
        public readonly Scene scene;
        public readonly bool isValid;
        public readonly int buildIndex;
        public readonly string name;
        public readonly string path;

        public SceneCompat(Scene scene, bool isValid, int buildIndex, string name, string path)
        {
            this.scene = scene;
            this.isValid = isValid;
            this.buildIndex = buildIndex;
            this.name = name;
            this.path = path;
        }
    }

    /// <summary>
    /// What the SDK is handed from Unity: scene queries, JSON, and the scene changes it is told of.
    /// </summary>
    public static class UnityDependency
    {
        public static Func<int> sceneCount;
        public static Func<SceneCompat> GetActiveScene;
        public static Func<int, SceneCompat> GetSceneAt;
        public static Func<object, string> ToJson;

        public static SceneCompat ActiveScene { get; private set; }
        public static SceneCompat LoadedScene { get; private set; }
        public static int LoadedSceneMode { get; private set; }
        public static SceneCompat UnloadedScene { get; private set; }

        public static void OnActiveSceneChanged(SceneCompat oldScene, SceneCompat newScene)
        {
            ActiveScene = newScene;
        }

        public static void OnSceneLoaded(SceneCompat scene, int mode)
        {
            LoadedScene = scene;
            LoadedSceneMode = mode;
        }

        public static void OnSceneUnloaded(SceneCompat scene)
        {
            UnloadedScene = scene;
        }
    }
}
