/*
 * Base for cutscenes: subclasses implement Play and keep their state in _isRunning and
 * _elapsedTime. Pressing Escape on a skippable cutscene clears _isRunning without deactivating it,
 * whereas Stop also deactivates the GameObject. Assignments to isRunning have no effect.
 */
using drataVio.cutscene.camera;
using RSG;
using UnityEngine;

namespace drataVio.cutscene
{
    public abstract class ACutscene : MonoBehaviour
    {
        public bool isSkippable;

        public bool useEffectsUnderIOS;

        public Rig rig;

        protected bool _isRunning;
        protected float _elapsedTime;
        public abstract void Play();

        public bool isRunning
        {
            get
            {
                return _isRunning;
            }
            set
            {
            }
        }

        public virtual void Stop()
        {
            _isRunning = false;
            gameObject.SetActive(false);
        }

        private void Update()
        {
            if (!isSkippable || !Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }

            _isRunning = false;
        }
    }
}
