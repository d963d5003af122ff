// Stand-in of the Unity engine (UnityEngine): plain, only what the game's scripts call. Art, sound and bundles keep what they are given.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Nothing is drawn or heard here. Cameras, renderers, audio, particles and movies only store
    /// the values they are given, and an Animator plays no clips but sends the messages of events
    /// the host registers.
    /// </summary>
    public enum CameraClearFlags { Skybox = 1, SolidColor = 2 }

    public class Camera : Behaviour
    {
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; }
    }

    public enum FogMode { ExponentialSquared = 3 }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static float fogDensity { get; set; }
        public static Color fogColor { get; set; }
        public static FogMode fogMode { get; set; }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        readonly Dictionary<string, Vector4> _vectors = new Dictionary<string, Vector4>();
        public float GetFloat(string name) => _floats.TryGetValue(name, out var v) ? v : 0;
        public void SetFloat(string name, float value) => _floats[name] = value;
        public Vector4 GetVector(string name) => _vectors.TryGetValue(name, out var v) ? v : default;
        public void SetVector(string name, Vector4 value) => _vectors[name] = value;
    }

    public class Renderer : Component
    {
        Material _material;
        public Material material => _material ??= new Material();
        /// <summary>
        /// In Unity, material gives a per-renderer copy of the shared material, but here both
        /// return one object.
        /// </summary>
        public Material sharedMaterial => material;
        /// <summary>
        /// Always false here, whereas Unity reports true while a camera sees the renderer.
        /// </summary>
        public bool isVisible => false;
    }

    public static class Shader
    {
        internal static readonly Dictionary<string, float> Globals = new Dictionary<string, float>();
        public static void SetGlobalFloat(string name, float value) => Globals[name] = value;
        public static float GetGlobalFloat(string name) => Globals.TryGetValue(name, out var v) ? v : 0;
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, int> _ints = new Dictionary<string, int>();
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        public void SetInteger(string name, int value) => _ints[name] = value;
        public int GetInteger(string name) => _ints.TryGetValue(name, out var v) ? v : 0;
        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out var v) ? v : 0;

        // Clip events the host registers: while the integer parameter holds one of the values, the clip
        // playing for it sends the message once a period, counted from when the value was set.
        internal readonly List<(string message, float period, string parameter, int[] values, int playing, float time)> events =
            new List<(string, float, string, int[], int, float)>();

        internal void Play(float dt)
        {
            for (var i = 0; i < events.Count; i++)
            {
                var e = events[i];
                var value = GetInteger(e.parameter);
                if (value != e.playing) (e.playing, e.time) = (value, 0);
                var periods = (int)(e.time / e.period);
                e.time += dt;
                events[i] = e;
                if (System.Array.IndexOf(e.values, value) < 0 || (int)(e.time / e.period) == periods) continue;
                // As Unity's animation events, the message goes to every script on the animator's object.
                foreach (var b in gameObject.GetComponents<MonoBehaviour>()) Engine.Send(b, e.message);
            }
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
    }

    public class Sprite : Object { }

    public class TerrainData : Object { }

    public class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawLine(Vector3 from, Vector3 to) => EngineHost.GizmoLines.Add((from, to, color));
    }

    public enum FullScreenMovieControlMode { Hidden = 3 }

    public static class Handheld
    {
        // No screen here: the movie plays to nobody.
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode) => true;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static float volume { get; set; } = 1;
    }

    public class AssetBundle : Object
    {
        internal Object[] assets;
        public Object[] LoadAllAssets() => (Object[])assets.Clone();

        public static AssetBundle LoadFromFile(string path) =>
            EngineHost.bundles.TryGetValue(Path.GetFileName(path), out var b) ? b : null;

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) =>
            new AssetBundleCreateRequest { assetBundle = LoadFromFile(path), isDone = true, progress = 1 };
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }
}
