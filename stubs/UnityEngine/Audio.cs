// Plain stand-in of the Unity engine: UnityEngine.Audio.AudioMixer, keeping the exposed parameters set.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        private readonly Dictionary<string, float> _values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            _values[name] = value;
            return true;
        }
    }
}
