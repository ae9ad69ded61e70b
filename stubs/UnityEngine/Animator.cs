// Plain stand-in of the Unity engine: Animator with its parameters and state behaviours (no animation is played).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // The state behaviours of the animator's controller, set up by the host.
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        [NonSerialized] internal Dictionary<int, object> parameters = new Dictionary<int, object>();
        [NonSerialized] private string _state;

        public float speed { get; set; } = 1;

        public static int StringToHash(string name)
        {
            var hash = 2166136261;
            foreach (var c in name)
            {
                hash = (hash ^ c) * 16777619;
            }
            return (int)hash;
        }

        public void SetBool(int id, bool value) => parameters[id] = value;
        public void SetBool(string name, bool value) => SetBool(StringToHash(name), value);
        /// <summary>
        /// Nothing ever clears the trigger here, whereas Unity resets a trigger once a transition
        /// consumes it.
        /// </summary>
        public void SetTrigger(int id) => parameters[id] = true;
        public void SetTrigger(string name) => SetTrigger(StringToHash(name));
        public void SetFloat(int id, float value) => parameters[id] = value;
        public void SetFloat(string name, float value) => SetFloat(StringToHash(name), value);

        // Leaves the current state and enters the given one, telling the state behaviours.
        public void Play(string stateName)
        {
            // Unity applies Play at the animator's next update; here the exit and enter callbacks
            // run at once inside Play, always with layer 0.
            if (_state != null)
            {
                foreach (var b in behaviours.ToArray())
                {
                    b.OnStateExit(this, new AnimatorStateInfo(_state), 0);
                }
            }
            _state = stateName;
            foreach (var b in behaviours.ToArray())
            {
                b.OnStateEnter(this, new AnimatorStateInfo(stateName), 0);
            }
        }
    }

    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name)
        {
            _name = name;
        }

        public bool IsName(string name) => name == _name;
    }

    public abstract class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }

        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
        }
    }
}
