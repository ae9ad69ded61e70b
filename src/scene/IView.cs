namespace scene {
    /// <summary>
    /// A screen: a root GameObject and the camera that shows it.
    /// </summary>
    public interface IView {
        ACameraController GetCamera();

        void SetActive(bool active);
    }
}
