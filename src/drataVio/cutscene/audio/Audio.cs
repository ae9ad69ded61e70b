/*
 * Starts a cutscene's audio. Play stops the current music, stores the parent, then runs every
 * AAction component on each GameObject listed in actions and combines their promises with
 * Promise.All. Play must set _parent before calling PrepareActions, which passes the field rather
 * than its argument.
 */
using System.Collections.Generic;
using RSG;
using scene.audio;
using UnityEngine;

namespace drataVio.cutscene.audio
{
    public class Audio : MonoBehaviour
    {
        public AAction[] actions;
        private ACutscene _parent;

        private List<IPromise> PrepareActions(ACutscene parent)
        {
            List<IPromise> promises = new List<IPromise>();
            foreach (AAction action in actions)
            {
                foreach (AAction component in action.GetComponents<AAction>())
                {
                    promises.Add(component.Prepare(this._parent, this));
                }
            }
            return promises;
        }

        public IPromise Play(ACutscene parent)
        {
            this._parent = parent;
            SoundController.StopMusic();
            return Promise.All(PrepareActions(this._parent));
        }
    }
}
