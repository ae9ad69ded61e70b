/*
 * Base for view states that pair a view with a camera state and switch the view's activity as
 * states are entered and left. The controller keeps these in its history, snapshots the state
 * being left, and can attach an enter action that fires on the next entry only.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace scene {
    public abstract class AViewState : IViewState {
		protected readonly IView view;

		protected CameraState cameraState;

        private Action customEnterAction;

		protected AViewState(IView view, CameraState cameraState) {
			this.view = view;
			this.cameraState = cameraState;
		}

		public CameraState GetCameraState() {
			return cameraState;
		}

		public IView GetView() {
			return view;
		}

		public ACameraController GetViewCamera() {
			return view.GetCamera ();
		}

		/// <summary>
		/// A locked camera state stays as configured. Otherwise the view camera's current state is
		/// captured so that a return can restore it. Returns itself for chaining.
		/// </summary>
		public IViewState MakeSnapshot() {
			if (cameraState.locked) {
				return this;
			}
			cameraState = GetViewCamera().GetState();
			return this;
		}

        public void SetEnterAction(Action enter)
            => customEnterAction = enter;

        public void OnEnter(IViewState origin) {
			view.SetActive(true);
            DoEnter(origin);

            if (customEnterAction != null)
            {
                customEnterAction();
                customEnterAction = null;
            }
		}

		/// <summary>
		/// The view stays active when the target shares it, so moving between two states of one
		/// view does not hide it.
		/// </summary>
		public void OnLeave(IViewState target) {
            DoLeave(target);
			if (view != target.GetView()) {
				view.SetActive(false);
			}
		}

		public IViewState Updated { get; set; }

		protected abstract void DoEnter(IViewState origin);

		protected abstract void DoLeave(IViewState target);
		
		/// <summary>
		/// A nested type gets its declaring type as a prefix, as in TownController.DefaultState,
		/// and a trailing * marks a pending enter action in the history logs.
		/// </summary>
		public override string ToString() {
			Type myType = this.GetType();
            return (customEnterAction == null)
				? (myType.IsNested ? myType.DeclaringType.Name + "." : string.Empty) + myType.Name
				: (myType.IsNested ? myType.DeclaringType.Name + "." : string.Empty) + myType.Name + "*";
		}
	}
}
