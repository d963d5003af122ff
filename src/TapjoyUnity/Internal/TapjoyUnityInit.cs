/*
 * On the first Awake of any instance, installs the Android API binding and connects Unity's
 * SceneManager events and scene queries to UnityDependency hooks, converting each Scene into a
 * SceneCompat snapshot.
 */
using System.Diagnostics.CodeAnalysis;
using TapjoyUnity.Internal.UnityCompat;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace TapjoyUnity.Internal
{
	[SuppressMessage("ReSharper", "HollowTypeName")]
	public sealed class TapjoyUnityInit : MonoBehaviour
	{
		/// <summary>
		/// Static, so later instances, including copies placed in other scenes, skip the wiring and
		/// the scene events are not subscribed twice.
		/// </summary>
		private static bool initialized;

		private void Awake()
		{
			if (initialized) return;
			initialized = true;

			ApiBindingAndroid.Install();
			SceneManager.activeSceneChanged += (oldScene, newScene) => UnityDependency.OnActiveSceneChanged(Wrap(oldScene), Wrap(newScene));
			SceneManager.sceneLoaded += (scene, mode) => UnityDependency.OnSceneLoaded(Wrap(scene), (int)mode);
			SceneManager.sceneUnloaded += (scene) => UnityDependency.OnSceneUnloaded(Wrap(scene));
			UnityDependency.sceneCount = () => SceneManager.sceneCount;
			UnityDependency.GetActiveScene = () => Wrap(SceneManager.GetActiveScene());
			UnityDependency.GetSceneAt = (index) => Wrap(SceneManager.GetSceneAt(index));
			UnityDependency.ToJson = JsonUtility.ToJson;
		}

		private static SceneCompat Wrap(Scene scene)
		{
			return new SceneCompat(scene, scene.IsValid(), scene.buildIndex, scene.name, scene.path);
		}
	}
}
