/*
 * A view state pairs a view with a camera pose and a camera controller. Transitions call OnLeave
 * on the state being left and OnEnter on the state being entered, each receiving the other state
 * of the switch.
 */
using System;

namespace scene {
    /// <summary>
    /// An entry in the view history.
    /// </summary>
    public interface IViewState {
        IView GetView();

        CameraState GetCameraState();

        ACameraController GetViewCamera();

        IViewState MakeSnapshot();

        void SetEnterAction(Action enter);

        void OnEnter(IViewState origin);

        void OnLeave(IViewState target);

        IViewState Updated { get; set; }
    }
}
