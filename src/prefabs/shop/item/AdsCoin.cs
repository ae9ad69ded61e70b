/*
 * Rewarded video offer for coins. The button starts the coin video, the amount text is rewritten
 * whenever the constants change, and Refresh shows the object only while the coin ad is available.
 */
using core.unityAds;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs.shop.item {
    public class AdsCoin : MonoBehaviour {
        [SerializeField] private Button button;

        // Amount
        [SerializeField] private Text amount;

        private void Awake() {
            button.onClick.AddListener(() => { VideoReward.PlayForCoin(button); });

            Constants.Changed += OnConstantsChanged;
        }

        private void OnDestroy() {
            // Unsubscribing from the static event stops it from calling into a destroyed
            // component.
            Constants.Changed -= OnConstantsChanged;
        }

        private void OnConstantsChanged() {
            amount.text = Models.con.game.videoRewardCoins.ToString("N0") + " " + Models.i18n.Get("coin");
        }

        public void Refresh() {
            gameObject.SetActive(VideoReward.IsAvailable(VideoReward.Type.Coin));
        }
    }
}
