/*
 * On Awake, creates one copy of the helper prefab that survives scene loads, unless an object
 * tagged Helper already exists, so reloading a scene doesn't duplicate it.
 */
using UnityEngine;

namespace Helpers
{
    public class InitHelpers : MonoBehaviour
    {
        public GameObject prefabHelper;

        private void Awake()
        {
            InstantiatePrefab("Helper", prefabHelper);
        }

        private static void InstantiatePrefab(string tagStr, GameObject prefab)
        {
            if (GameObject.FindGameObjectWithTag(tagStr) == null)
                DontDestroyOnLoad(Instantiate(prefab));
        }
    }
}
