using drataVio;
using UnityEngine;
using UnityEngine.UI;

namespace battle {
	/// <summary>
	/// A damage number that fades out and then removes itself.
	/// </summary>
	public class BattleUiDamage : MonoBehaviour {
		private const float FADE_TIME = 1.5f;

		public Text txtDamage;
		public CanvasGroup canvasGroup;

		public void SetData(int damage) {
			txtDamage.text = "-" + damage.ToString("N0");
		}

		public void FadeOut() {
			App.promiseTimer.WaitUntil(t => {
				canvasGroup.alpha = Mathf.Max(0f, 1f - t.elapsedTime / FADE_TIME);
				return t.elapsedTime >= FADE_TIME;
			}).Then(() => Destroy(gameObject)).Done();
		}
	}
}
