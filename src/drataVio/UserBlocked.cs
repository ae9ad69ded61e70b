using UnityEngine;

namespace drataVio
{
    // The "account blocked" screen.
    public class UserBlocked : MonoBehaviour
    {
    }
}
