/*
 * Shows the loading screen for the current map, with its picture, name and description and a
 * progress bar. While enabled it listens to AssetBundleManager: each loaded bundle adds a tenth to
 * the bar, and the load-scene event starts loading the map's scene asynchronously, after which the
 * bar follows scene progress.
 */
using System.Collections;
using System.Collections.Generic;
using Helpers;
using Services;
using Static;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace UI.Levels
{
    public class LoadLevelView : MonoBehaviour
    {
        [SerializeField] private Image _mapImg;
        [SerializeField] private Text _mapNameTxt;
        [SerializeField] private Text _descriptionTxt;
        [SerializeField] private Image _progressImage;

        private void OnEnable()
        {
            AssetBundleManager.Instance.OnLoadScene += OnLoadLevel;
            AssetBundleManager.Instance.OnAssetBundleLoaded += OnIncreaseLoad;
            InitLoadScreen();
        }

        private void OnDisable()
        {
            // Pairs with the subscriptions in OnEnable, so a disabled view receives no more load
            // callbacks.
            AssetBundleManager.Instance.OnLoadScene -= OnLoadLevel;
            AssetBundleManager.Instance.OnAssetBundleLoaded -= OnIncreaseLoad;
        }

        private void OnIncreaseLoad(AssetBundle bundle, Serialized.GameItemType type)
        {
            // Adds 0.1 per bundle whatever its type, so ten bundles fill the bar.
            _progressImage.fillAmount += 0.1f;
        }

        private void OnLoadLevel()
        {
            StartCoroutine(LoadLevel());
        }

        private void InitLoadScreen()
        {
            _mapImg.sprite = MapsHelper.Instance.CurrentMap.InventorySprite;
            _descriptionTxt.text = MapsHelper.Instance.CurrentMap.Info;
            _mapNameTxt.text = MapsHelper.Instance.CurrentMap.Name;
        }

        private IEnumerator LoadLevel()
        {
            var async = SceneManager.LoadSceneAsync(MapsHelper.Instance.CurrentMap.SceneName);
            while (!async.isDone)
            {
                // Scene progress is divided by 0.9 and offset by 0.5: progress 0 gives 0.5 and
                // progress 0.45 gives 1.0.
                _progressImage.fillAmount = async.progress / 0.9f + 0.5f;
                yield return null;
            }
        }
    }
}
