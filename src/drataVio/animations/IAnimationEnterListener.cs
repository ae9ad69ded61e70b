using UnityEngine;

namespace drataVio.animations
{
	/// <summary>
	/// Told by AnimationStateListener when its animator enters a state.
	/// </summary>
	public interface IAnimationEnterListener
	{
		void OnAnimationEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex);
	}
}
