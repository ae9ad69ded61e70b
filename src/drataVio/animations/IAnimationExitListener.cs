using UnityEngine;

namespace drataVio.animations
{
	/// <summary>
	/// Told by AnimationStateListener when its animator leaves a state.
	/// </summary>
	public interface IAnimationExitListener
	{
		void OnAnimationExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
	}
}
