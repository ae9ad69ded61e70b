/*
 * Base for cutscene audio steps: Prepare records the parent cutscene, then immediately runs the
 * action and returns its promise.
 */
using RSG;
using UnityEngine;

namespace drataVio.cutscene.audio
{
    public abstract class AAction : MonoBehaviour
    {
        protected ACutscene _parent;

        public IPromise Prepare(ACutscene parent, Audio audio)
        {
            this._parent = parent;
            return this.Run();
        }

        public abstract IPromise Run();
    }
}
