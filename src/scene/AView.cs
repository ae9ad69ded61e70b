/*
 * Base for scene views. Init runs the subclass's DoInit at most once per instance, and activity is
 * read from and set on the component's own GameObject.
 */
using UnityEngine;

namespace scene {
    public abstract class AView : MonoBehaviour, IView {
		private bool _initialized;

		protected abstract void DoInit();

        public abstract ACameraController GetCamera();

        public void Init() {
			if (!_initialized) {
				DoInit ();
				_initialized = true;
			}
		}

        public bool IsActive()
            => gameObject.activeSelf;

        public void SetActive(bool active)
            => gameObject.SetActive(active);
    }
}
