using UnityEngine;

namespace drataVio.animations
{
	/// <summary>
	/// Put on the animator's states; hands their enter and exit to the listeners on the animator's
	/// GameObject.
	/// </summary>
	public class AnimationStateListener : StateMachineBehaviour
	{
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			foreach (var listener in animator.GetComponents<IAnimationEnterListener>())
			{
				listener.OnAnimationEnter(animator, stateInfo, layerIndex);
			}
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			foreach (var listener in animator.GetComponents<IAnimationExitListener>())
			{
				listener.OnAnimationExit(animator, stateInfo, layerIndex);
			}
		}
	}
}
