using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ScriptableObjects;
using Serialized;
using UI.Levels;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Example
{
    /// <summary>
    /// The host's reusable part: sets the engine up with the game's data and scenes, runs frames and
    /// plays the player's fingers (tap) and eyes (look).
    /// </summary>
    public static class Game
    {
        public const float Frame = 0.02f;

        public static Catalogue Catalogue { get; private set; }

        /// <summary>
        /// Loads data/ and registers prefabs, asset bundles and the scenes Splash (0), MainMenu (1)
        /// and the race scene (2).
        /// </summary>
        public static void Setup(string dataDir, string savesDir, string serverUrl)
        {
            EngineHost.SetPaths(savesDir, Path.Combine(dataDir, "StreamingAssets"));
            Catalogue = Catalogue.Load(Path.Combine(dataDir, "catalogue.json"));
            var prefabs = new Prefabs(Catalogue, serverUrl);
            EngineHost.AddScene("Splash", () => new GameObject("Splash").AddComponent<ScplashScreenController>());
            EngineHost.AddScene("MainMenu", () => Scenes.Menu(prefabs, Catalogue));
            EngineHost.AddScene(Catalogue.Maps[0].SceneName, () => Scenes.Race(prefabs));
        }

        public static void Start() => EngineHost.LoadFirstScene();

        public static void Wait(float seconds)
        {
            for (var i = 0; i < Mathf.RoundToInt(seconds / Frame); i++)
            {
                EngineHost.Step(Frame);
            }
        }

        /// <summary>
        /// Clicks the active button (flips a toggle, sets a slider, presses a pointer-down handler)
        /// named NAME; "A/B" is a B under an A, "B#2" the second such.
        /// </summary>
        public static void Tap(string name, float value = 0)
        {
            var go = Find(name, IsTappable) ?? throw new InvalidOperationException($"nothing to tap named {name}");
            try
            {
                if (Enabled<Slider>(go) is Slider slider) slider.value = value;
                else if (Enabled<Toggle>(go) is Toggle toggle) toggle.isOn = !toggle.isOn;
                else if (Enabled<Button>(go) is Button button) button.onClick.Invoke();
                else go.GetComponents<MonoBehaviour>().OfType<IPointerDownHandler>().First().OnPointerDown(new PointerEventData(null));
            }
            catch (Exception e)
            {
                // As Unity's event system does, a handler's exception is logged and the game goes on.
                Console.Error.WriteLine(e);
            }
        }

        /// <summary>
        /// The active texts as "name: text" and the tappable objects as "[name]", in scene order.
        /// </summary>
        public static string Look()
        {
            var lines = new List<string>();
            var active = EngineHost.SceneObjects.Where(x => x.activeInHierarchy).ToList();
            var counts = active.GroupBy(x => x.name).ToDictionary(x => x.Key, x => x.Count());
            var labels = Labels(active.Where(IsTappable).ToList(), counts);
            foreach (var go in active)
            {
                if (Enabled<Text>(go) is Text text && text.text != "") lines.Add($"{go.name}: {text.text}");
                if (Enabled<Slider>(go) is Slider slider) lines.Add($"[{labels[go]}] = {slider.value}");
                else if (Enabled<Toggle>(go) is Toggle toggle) lines.Add($"[{labels[go]}] {(toggle.isOn ? "on" : "off")}");
                else if (labels.ContainsKey(go)) lines.Add($"[{labels[go]}]");
            }
            // Runs of equal lines (energy cells, list slots) are told once with their count.
            var told = new List<string>();
            for (var i = 0; i < lines.Count; i++)
            {
                var n = 1;
                while (i + n < lines.Count && lines[i + n] == lines[i]) n++;
                told.Add(n > 1 ? $"{lines[i]} x{n}" : lines[i]);
                i += n - 1;
            }
            return string.Join("\n", told);
        }

        /// <summary>
        /// A name several tappable objects share is told as "A/name" (A the nearest uniquely named
        /// ancestor) when that tells it apart, else as "name#k": both as Tap takes them.
        /// </summary>
        private static Dictionary<GameObject, string> Labels(List<GameObject> tappable, Dictionary<string, int> counts)
        {
            var labels = tappable.ToDictionary(go => go, go =>
            {
                if (tappable.Count(x => x.name == go.name) == 1) return go.name;
                var a = go.transform.parent;
                while (a != null && counts[a.name] > 1) a = a.parent;
                return a != null ? $"{a.name}/{go.name}" : go.name;
            });
            foreach (var go in tappable.GroupBy(x => labels[x]).Where(x => x.Count() > 1).SelectMany(x => x).ToList())
            {
                labels[go] = $"{go.name}#{tappable.Where(x => x.name == go.name).ToList().IndexOf(go) + 1}";
            }
            return labels;
        }

        /// <summary>
        /// The active object of that name ("A/B", "B#2" as in Tap), or null.
        /// </summary>
        public static GameObject Find(string name, Func<GameObject, bool> filter = null)
        {
            var index = 1;
            var hash = name.LastIndexOf('#');
            if (hash > 0)
            {
                index = int.Parse(name.Substring(hash + 1));
                name = name.Substring(0, hash);
            }
            var path = name.Split('/');
            return EngineHost.SceneObjects.Where(x => x.activeInHierarchy && IsAt(x.transform, path, path.Length - 1)
                && (filter == null || filter(x))).Skip(index - 1).FirstOrDefault();
        }

        private static bool IsAt(Transform t, string[] path, int i)
        {
            if (t.name != path[i]) return false;
            for (var p = t.parent; i > 0 && p != null; p = p.parent)
            {
                if (p.name == path[i - 1]) i--;
            }
            return i == 0;
        }

        private static T Enabled<T>(GameObject go) where T : Behaviour
        {
            var c = go.GetComponent<T>();
            return c != null && c.enabled ? c : null;
        }

        private static bool IsTappable(GameObject go) => Enabled<Button>(go) != null || Enabled<Toggle>(go) != null
            || Enabled<Slider>(go) != null || go.GetComponents<MonoBehaviour>().Any(x => x is IPointerDownHandler && x.enabled);

        /// <summary>
        /// As a saved scene gives it: every serialized GameObject/Component reference still empty gets
        /// a fresh child (under `under`, else under the component) named after the field, strings ""
        /// and lists/arrays empty, art a blank placeholder, serializable classes a new instance.
        /// </summary>
        public static void Fill(Component c, Transform under = null, int depth = 0)
        {
            if (c.GetType().Assembly == typeof(GameObject).Assembly) return;
            for (var t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (!(f.IsPublic || f.IsDefined(typeof(SerializeField))) || f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly) continue;
                    var ft = f.FieldType;
                    var v = f.GetValue(c);
                    if (v is Object o ? o != null : v != null) continue;
                    if ((ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract) && depth < 8)
                    {
                        var go = new GameObject(f.Name);
                        go.transform.SetParent(under ?? c.transform, false);
                        object made = ft == typeof(GameObject) ? go : ft == typeof(Transform) ? go.transform : go.AddComponent(ft);
                        if (made is Selectable) go.AddComponent<Image>();
                        f.SetValue(c, made);
                        if (made is Component m && !(made is Transform)) Fill(m, null, depth + 1);
                    }
                    else if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (typeof(Object).IsAssignableFrom(ft) && !typeof(Component).IsAssignableFrom(ft) && !typeof(ScriptableObject).IsAssignableFrom(ft)
                             || typeof(IList).IsAssignableFrom(ft) || ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(ft))
                    {
                        if (ft.IsAbstract || ft.GetConstructor(Type.EmptyTypes) == null) continue;
                        var made = Activator.CreateInstance(ft);
                        if (made is Object art) art.name = f.Name;
                        f.SetValue(c, made);
                    }
                }
            }
        }

        /// <summary>
        /// Fill for every component under root (children made by Fill are filled as they are made).
        /// </summary>
        public static void FillAll(GameObject root)
        {
            foreach (var c in root.GetComponentsInChildren<Component>(true).ToList())
            {
                Fill(c);
            }
        }

        /// <summary>
        /// Sets a field (serialized private ones too) by name.
        /// </summary>
        public static void Set(object target, string field, object value) => Field(target, field).SetValue(target, value);

        public static T Get<T>(object target, string field) => (T) Field(target, field).GetValue(target);

        private static FieldInfo Field(object target, string name)
        {
            for (var t = target.GetType(); t != null; t = t.BaseType)
            {
                var f = t.GetField(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly);
                if (f != null) return f;
            }
            throw new MissingFieldException(target.GetType().Name, name);
        }
    }

    /// <summary>
    /// data/catalogue.json read into the game's ScriptableObjects.
    /// </summary>
    public class Catalogue
    {
        public class Pack
        {
            public string Id;
            public string Price;
        }

        public StartSettings StartSettings;
        public List<Boat> Boats;
        public List<Oar> Oars;
        public List<MapMode> Modes;
        public List<Map> Maps;
        public List<Package> Packages;
        public List<Level> Levels;
        public List<SaleItem> Sales;
        public List<Pack> GoldPacks;
        public List<Pack> SilverPacks;
        public HashSet<int> BikeIds = new HashSet<int>();

        public static Catalogue Load(string path)
        {
            var json = JObject.Parse(File.ReadAllText(path));
            var c = json.ToObject<Catalogue>();
            foreach (var b in json["Boats"].Where(x => (bool?) x["Bike"] == true)) c.BikeIds.Add((int) b["Id"]);
            for (var i = 0; i < c.Maps.Count; i++)
            {
                var m = json["Maps"][i];
                c.Maps[i].BotEquipments = ScriptableObject.CreateInstance<BotEquipmentList>();
                c.Maps[i].BotEquipments.Boats = m["BotBoats"].Select(x => c.Boats.Single(b => b.Id == (int) x)).ToList();
                c.Maps[i].BotEquipments.Oars = m["BotOars"].Select(x => c.Oars.Single(o => o.Id == (int) x)).ToList();
            }
            foreach (var so in new IEnumerable<ScriptableObject>[] { c.Boats, c.Oars, c.Modes, c.Maps, c.Packages }.SelectMany(x => x))
            {
                so.name = (string) so.GetType().GetField("NameKey")?.GetValue(so) ?? (so as MapMode)?.Name;
            }
            foreach (var m in c.Maps) m.InventorySprite = new Sprite { name = m.NameKey };
            return c;
        }
    }
}
