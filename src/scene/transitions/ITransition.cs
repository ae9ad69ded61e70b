using RSG;

namespace scene.transitions {
    /// <summary>
    /// Leaves the origin, brings the camera to the target's pose and enters the target.
    /// </summary>
    public interface ITransition {
        IPromise Run(IViewState origin, IViewState target);
    }
}
