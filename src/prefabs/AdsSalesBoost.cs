/*
 * Offers a rewarded video that grants a sales boost. The button starts the video through
 * VideoReward, and Awake writes the header and a fixed "+ 1 hour" duration once.
 */
using core.unityAds;
using drataVio.core;
using drataVio.models;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs {
    public class AdsSalesBoost : MonoBehaviour {
        [SerializeField] private Button button;

        // Header
        [SerializeField] private Text header;

        // Duration
        [SerializeField] private Text duration;

        private void Awake() {
            button.onClick.AddListener(() => { VideoReward.PlayForSalesBoost(button); });
            SetTexts();
        }

        private void SetTexts() {
            header.text = Models.i18n.Get("shop_items_duration_title_salesBoost");
            duration.text = "+ " + TimeSpan.FromHours(1).FormatTime();
        }

        public void Refresh() {
            var available = VideoReward.IsAvailable(VideoReward.Type.SalesBoost) &&
                            !Models.user.durationItems.ContainsKey("salesBoost");
            // The offer is hidden while the ad type is unavailable or while a salesBoost duration
            // item is already running, so a boost cannot be stacked.
            gameObject.SetActive(available);
        }
    }
}
