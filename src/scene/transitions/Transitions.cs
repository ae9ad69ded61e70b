/*
 * Two shared transitions between view states, both of which call origin.OnLeave first. INSTANT
 * sets the target camera pose at once and enters the target before returning an already resolved
 * promise. PAN animates the camera frame by frame and enters the target only after the promise
 * timer finishes.
 */
using drataVio;
using RSG;
using UnityEngine;

namespace scene.transitions {
    public static class Transitions {
        public static readonly ITransition INSTANT = new Instant();

        public static readonly ITransition PAN = new Pan();

        private sealed class Instant : ITransition {
            public IPromise Run(IViewState origin, IViewState target) {
                origin.OnLeave(target);
                target.GetViewCamera().SetState(target.GetCameraState());
                target.OnEnter(origin);
                return Promise.Resolved();
            }
        }

        /// <summary>
        /// Moves the camera from its current pose to the target's pose over the target's
        /// animationSpeed in seconds, frame by frame.
        /// </summary>
        private sealed class Pan : ITransition {
            public IPromise Run(IViewState origin, IViewState target) {
                origin.OnLeave(target);
                var camera = target.GetViewCamera();
                // The start pose is read once, and every frame interpolates from it.
                var from = camera.GetState();
                var to = target.GetCameraState();
                return App.promiseTimer.WaitUntil(t => {
                    // k is the elapsed fraction, capped at 1; e.g. with animationSpeed 2, 0.5 s
                    // elapsed gives k = 0.25. A zero or negative animationSpeed gives k = 1 on the
                    // first tick.
                    var k = to.animationSpeed > 0f ? Mathf.Min(1f, t.elapsedTime / to.animationSpeed) : 1f;
                    // Position and field of view move linearly and rotation by Slerp. Frames in
                    // between carry the target's animationSpeed and locked flag, and the last
                    // frame sets the target state itself, so the pan ends exactly on it.
                    camera.SetState(k < 1f
                        ? new CameraState(from.position + (to.position - from.position) * k,
                            Quaternion.Slerp(from.rotation, to.rotation, k),
                            from.fieldOfView + (to.fieldOfView - from.fieldOfView) * k, to.animationSpeed, to.locked)
                        : to);
                    // Returning true ends WaitUntil, after which Then runs the target's OnEnter.
                    return k >= 1f;
                }).Then(() => target.OnEnter(origin));
            }
        }
    }
}
