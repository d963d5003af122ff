using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Serialized;
using UnityEngine;

namespace Services
{
    /// <summary>
    /// Loads asset bundles from the streaming assets folder and keeps them by name.
    /// </summary>
    public class AssetBundleManager : MonoBehaviour
    {
        public static AssetBundleManager Instance { get; private set; }

        public event Action OnLoadScene;
        public event Action<AssetBundle, GameItemType> OnAssetBundleLoaded;

        private readonly Dictionary<string, AssetBundle> _bundles = new Dictionary<string, AssetBundle>();
        private int _uploadsInProgress;
        private bool _isSceneWaiting;

        private void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// A bundle loaded before is reported at once.
        /// </summary>
        public void UploadAssetBundle(string bundleName, GameItemType type)
        {
            if (_bundles.TryGetValue(bundleName, out var bundle))
            {
                OnAssetBundleLoaded?.Invoke(bundle, type);
                return;
            }

            _uploadsInProgress++;
            StartCoroutine(Upload(bundleName, type));
        }

        private IEnumerator Upload(string bundleName, GameItemType type)
        {
            var request = AssetBundle.LoadFromFileAsync(GetPath(bundleName));
            yield return request;

            if (request.assetBundle != null)
            {
                _bundles[bundleName] = request.assetBundle;
            }
            _uploadsInProgress--;
            OnAssetBundleLoaded?.Invoke(request.assetBundle, type);
            TryLoadScene();
        }

        /// <summary>
        /// Raises OnLoadScene now if no upload is running, else when the last one ends.
        /// </summary>
        public void CheckUploadStatus()
        {
            _isSceneWaiting = true;
            TryLoadScene();
        }

        private void TryLoadScene()
        {
            if (!_isSceneWaiting || _uploadsInProgress > 0)
            {
                return;
            }

            _isSceneWaiting = false;
            OnLoadScene?.Invoke();
        }

        /// <summary>
        /// Loads the bundle at once if it is not loaded yet.
        /// </summary>
        public AssetBundle GetAssetBundle(string bundleName, GameItemType type)
        {
            if (!_bundles.TryGetValue(bundleName, out var bundle))
            {
                bundle = AssetBundle.LoadFromFile(GetPath(bundleName));
                if (bundle != null)
                {
                    _bundles[bundleName] = bundle;
                }
            }

            return bundle;
        }

        private static string GetPath(string bundleName)
        {
            return Path.Combine(Application.streamingAssetsPath, bundleName);
        }
    }
}
