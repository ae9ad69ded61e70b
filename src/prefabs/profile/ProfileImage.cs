using UnityEngine;

namespace prefabs.profile
{
    // The profile picture beside an avatar.
    public class ProfileImage : MonoBehaviour
    {
    }
}
