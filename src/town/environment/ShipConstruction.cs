/*
 * Shows a ship being built and launched. Awake hides every stage, effect, sign and the lift-off
 * ship, Begin starts the building effect, and Progress shows one intermediate stage per progress
 * fraction. Finish shows the last stage, plays the finish particles for six seconds and then the
 * lift-off animation for nine, before hiding the ship. The isIntro flag also drives the intro sign
 * and its percentage text.
 */
using System;
using drataVio.core;
using UnityEngine;

namespace town.environment
{
	public class ShipConstruction : MonoBehaviour
	{
		private const float FINISH_FX_DURATION = 6f;

		#region Inspector fields

		[SerializeField]
		private Renderer[] stages;

		[SerializeField]
		private ParticleSystem fx;

		[SerializeField]
		private ParticleSystem finish;

		[SerializeField]
		private GameObject introSign;

		[SerializeField]
		private UnityEngine.UI.Text introProgress;

		[SerializeField]
		private GameObject liftOffShip;

		[SerializeField]
		private Animator liftOffAnimator;

		#endregion


		#region MonoBehaviour lifecycle

		private void Awake()
		{
			Array.ForEach(stages, e => e.SetActive(false));
			fx.SetActive(false);
			finish.SetActive(false);
			introSign.SetActive(false);
			liftOffShip.SetActive(false);
			liftOffAnimator.enabled = false;
		}

		#endregion


		public void Begin(bool isIntro = false)
		{
			if (fx) fx.SetActive(true);
			if (isIntro) introSign.SetActive(true);
		}

		public void Progress(double progress, bool isIntro = false)
		{
			// Progress of 1 or more, or an empty stage array, leaves the stages as they are.
			if (progress >= 1 || stages.Length <= 0) return;
			// P0 formats a whole percentage, so 0.5 reads as 50 percent.
			if (isIntro) introProgress.text = progress.ToString("P0");

			// The last stage is left out because only Finish shows it. For example, 4 stages give
			// 3 slots of 0.333, so progress 0.5 shows stage 1 and hides stages 0 and 2.
			int stagesCount = stages.Length - 1;
			float stageUnitProgress = 1.0f / stagesCount;
			int activeStage = Mathf.FloorToInt((float)progress / stageUnitProgress);

			for (int i = 0; i < stagesCount; i++)
			{
				stages[i].SetActive(i == activeStage);
			}
		}

		public void Finish()
		{
			// Only the final stage is shown, whatever Progress left active before.
			Array.ForEach(stages, e => e.SetActive(e == stages[stages.Length - 1]));
			if (fx) fx.SetActive(false);
			introSign.SetActive(false);
			// StartCoroutine cannot run on an inactive object, so the finish sequence is skipped
			// while the object is hidden.
			if (gameObject.activeSelf && finish) StartCoroutine(DoFinish());
		}

		private System.Collections.IEnumerator DoFinish()
		{
			finish.SetActive(true);
			yield return new WaitForSeconds(FINISH_FX_DURATION);
			finish.SetActive(false);
			if (gameObject.activeSelf) StartCoroutine(LiftOff());
		}

		private System.Collections.IEnumerator LiftOff()
		{
			Array.ForEach(stages, e => e.SetActive(false));
			liftOffShip.SetActive(true);
			liftOffAnimator.enabled = true;
			// This is hardcoded to how long the animation is, excluding blanks at the beginning and end.
			yield return new WaitForSeconds(9f);
			liftOffShip.SetActive(false);
			liftOffAnimator.enabled = false;
		}
	}
}
