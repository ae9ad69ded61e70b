using UnityEngine;

namespace prefabs.ui
{
    // The battle guide's 3D stage, with the spawn anchors of the two sides.
    public class BattleGuideArea : MonoBehaviour
    {
        public Transform leftPosition;
        public Transform rightPosition;
    }
}
