using System.Linq;
using drataVio.animations;
using drataVio.core;
using RSG.Promises;
using UnityEngine;

namespace scene
{
	/// <summary>
	/// A single moving ship.
	/// Is disabled by default, the PortShipSystem then activates it at random moments.
	/// The PortShip will deactivate itself when leaving the visibility range.
	/// Has a set of mesh variations tied to animation variations, that are randomly chosen.
	/// </summary>
	public class Portship : MonoBehaviour, IAnimationEnterListener, IAnimationExitListener
	{
		private const float LEAVE_SPEED_BOOST = 0.2f;
		
		#region Inspector fields

		public GameObject modelContainer;

		public PortshipModel[] models;
		#endregion
		
		
		private PortshipType _type;
		private PortshipAction _action;
		private float _sailingSpeed;

		
		#region Lifecycle methods

		private void OnEnable()
		{
			// A fresh type is picked 50/50 on each activation, so a reused ship can change its
			// look.
			_type = Random.Range(0, 2) == 1 ? PortshipType.OYSTER : PortshipType.MUSCLE;
			_action = PortshipAction.Waiting;
		}

		#endregion


		#region Private helpers

		private void SetAction(PortshipAction action)
		{
			_action = action;
			// The matching model must exist: First throws if no type/action pair is active.
			models.Each(x => x.SetActive(x.type == _type && x.action == _action));
			modelContainer.transform.localPosition = models.First(x => x.gameObject.activeSelf).offset;
		}

		#endregion


		#region Animation callbacks

		public void OnAnimationEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Animation clip enter
			if (stateInfo.IsName("Enter"))
			{
				SetAction(PortshipAction.Coming);
				// This speed is kept so leaving can be faster than coming.
				_sailingSpeed = Random.Range(0.6f, 1.1f);
				animator.speed = _sailingSpeed;
				return;
			}

			if (stateInfo.IsName("Wait"))
			{
				SetAction(PortshipAction.Waiting);
				animator.speed = Random.Range(0.25f, 1.2f);
				return;
			}

			if (stateInfo.IsName("Leave"))
			{
				SetAction(PortshipAction.Leaving);
				// For example, a sailing speed of 0.8 leaves at 1.0.
				animator.speed = _sailingSpeed + LEAVE_SPEED_BOOST;
				return;
			}

			if (stateInfo.IsName("Despawn"))
			{
				// Once deactivated, the ship can be picked again by PortShipSystem.SpawnNext.
				gameObject.SetActive(false);
				return;
			}
		}

		public void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Animation clip exit
			if (stateInfo.IsName("Wait"))
			{
				// Undoes the random waiting speed before the next state starts.
				animator.speed = 1.0f;
				return;
			}
		}

		#endregion
	}
}
