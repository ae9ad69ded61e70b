using UnityEngine;

namespace prefabs.intro
{
    // The first-run intro; it runs while its object is active.
    public class IntroController : MonoBehaviour
    {
        public bool IsRunning()
        {
            return isActiveAndEnabled;
        }
    }
}
