// Stand-in of the Unity engine: the host's side (not Unity API). Registers scenes, prefabs and bundles, runs frames, sets input.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();
        public static List<(Vector3 from, Vector3 to, Color color)> GizmoLines { get; } = new List<(Vector3, Vector3, Color)>();
        public static bool QuitRequested { get; internal set; }
        public static bool StorePays { get; set; }
        public static List<string> ShownAds { get; } = new List<string>();   // placement ids of the ads shown
        public static IReadOnlyList<GameObject> SceneObjects => Engine.objects.FindAll(g => !g.destroyed && !g.template);

        public static void SetPaths(string persistentDataPath, string streamingAssetsPath)
        {
            Application.persistentDataPath = persistentDataPath;
            Application.streamingAssetsPath = streamingAssetsPath;
        }

        public static void AddScene(string name, Action build) => Engine.scenes.Add((name, build));

        public static GameObject CreatePrefab(string name, Action<GameObject> build = null)
        {
            Engine.prefabBuilding++;
            try
            {
                var root = new GameObject(name);
                build?.Invoke(root);
                return root;
            }
            finally
            {
                Engine.prefabBuilding--;
            }
        }

        public static void AddAssetBundle(string name, params Object[] assets) =>
            bundles[name] = new AssetBundle { name = name, assets = assets };

        /// <summary>
        /// An animation event on the animator's clips: while its integer parameter holds one of the values,
        /// it sends the message to the scripts on the animator's object once every period seconds.
        /// </summary>
        public static void AddAnimationEvent(Animator animator, string message, float period, string parameter, params int[] values) =>
            animator.events.Add((message, period, parameter, values, 0, 0));

        public static void LoadFirstScene() => Engine.Load(0);
        public static void Step(float deltaTime) => Engine.Step(deltaTime);
        public static void SetAxis(string name, float value) => Input.axes[name] = value;
        public static void PressKey(KeyCode key) => Input.next.Add(key);
        public static void SetAcceleration(Vector3 value) => Input.acceleration = value;
        public static void SetTouches(params Touch[] touches) => Input.touches = touches;

        public static void SetFocus(bool focus)
        {
            foreach (var b in Engine.awake.ToArray()) if (b.live) Engine.Send(b, "OnApplicationFocus", focus);
        }

        public static void DrawGizmos(GameObject selected = null)
        {
            foreach (var b in Engine.awake.ToArray()) if (b.live) Engine.Send(b, "OnDrawGizmos");
            if (selected != null)
                foreach (var c in selected.comps.ToArray())
                    if (c is MonoBehaviour b && b.live) Engine.Send(b, "OnDrawGizmosSelected");
        }

        public static void Reset()
        {
            Engine.Reset();
            bundles.Clear();
            GizmoLines.Clear();
            ShownAds.Clear();
            QuitRequested = StorePays = false;
            // A new process starts with the default render and sound state.
            RenderSettings.fog = false;
            RenderSettings.fogDensity = 0;
            RenderSettings.fogColor = default;
            RenderSettings.fogMode = default;
            Shader.Globals.Clear();
            AudioListener.volume = 1;
        }
    }
}
