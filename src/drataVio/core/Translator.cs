/*
 * Keeps a Text component on the same GameObject set to the localized string for _key, optionally
 * uppercased. It updates only when Localization.Changed fires while the component is enabled.
 * Subscribing in OnEnable and unsubscribing in OnDisable keeps disabled objects from updating;
 * enabling alone does not refresh the text.
 */
using System;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio.core
{
    public class Translator : MonoBehaviour
    {
        public string _key;
        public bool _upperCase;

        private void OnEnable()
        {
            Localization.Changed += OnLocalizationChanged;
        }

        private void OnDisable()
        {
            Localization.Changed -= OnLocalizationChanged;
        }

        private void OnLocalizationChanged()
        {
            Refresh();
        }

        /// <summary>
        /// Render current 18n localized text to underlying text fields
        /// </summary>
        private void Refresh()
        {
            if (Models.i18n == null)
            {
                throw new InvalidOperationException("Models.i18n not set on Localization.Changed");
            }

            if (string.IsNullOrEmpty(_key))
            {
                // A missing key throws, and the message includes gameObject.GetPath() to locate
                // the object.
                throw new ArgumentNullException("_key isn't set for " + gameObject.GetPath());
            }

            Text text = GetComponent<Text>();
            if (text != null)
            {
                text.text = _upperCase ? Models.i18n.Get(_key).ToUpper() : Models.i18n.Get(_key);
            }
        }
    }
}
