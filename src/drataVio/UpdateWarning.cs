using UnityEngine;

namespace drataVio
{
    // The "please update the app" screen.
    public class UpdateWarning : MonoBehaviour
    {
    }
}
