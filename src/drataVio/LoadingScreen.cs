/*
 * Drives a fill bar and a percent label that creep toward the reported progress. The shown value
 * never drops back and never passes 99 percent, so loading only looks finished when the screen is
 * hidden. Show resets both values.
 */
using drataVio.core;
using UnityEngine;
using UnityEngine.UI;

namespace drataVio
{
    public class LoadingScreen : MonoBehaviour
    {
        private const float MAX_FAKE_PROGRESS = 0.99f;

        public Text txtProgress;

        public Image loadingImage;

        private float _realProgress;

        private float _progress;

        /// <summary>
        /// Each frame starts from the higher of real and shown progress and adds 30 percent per
        /// second of the gap to 1. Example: at 0.5 with a 0.1 s frame, 0.5 + 0.1 × 0.5 × 0.3 =
        /// 0.515.
        /// </summary>
        void Update()
        {
            float realProgress = Mathf.Max(_realProgress, _progress);
            _progress = Mathf.Min(
                MAX_FAKE_PROGRESS,
                realProgress + Time.deltaTime * ((1f - realProgress) * 0.3f)
            );
            loadingImage.fillAmount = _progress;
            txtProgress.text = _progress.ToString("P0");
        }

        public void SetProgress(float progress)
        {
            _realProgress = progress;
        }

        public void Show()
        {
            _progress = 0f;
            _realProgress = 0f;
            txtProgress.text = _progress.ToString("P0");
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
