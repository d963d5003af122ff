/*
 * Localizes a UI Text by treating its current text as a lookup key, at Start and again whenever
 * other code changes the text.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Localization
{
    public class LocalizationText : MonoBehaviour
    {
        private Text LocalizatingText;

        private string oldText;

        void Start()
        {
            LocalizatingText = GetComponent<Text>();
            LocalizatingText.text = LocalizationHelper.Instance.GetLocalStr(LocalizatingText.text);
            oldText = LocalizatingText.text;
        }

        void Update()
        {
            // Unchanged text means the last localized value is still shown; any new text is looked
            // up as a key.
            if (LocalizatingText.text == oldText)
            {
                return;
            }
            
            LocalizatingText.text = LocalizationHelper.Instance.GetLocalStr(LocalizatingText.text);
            oldText = LocalizatingText.text;
        }
    }
}
