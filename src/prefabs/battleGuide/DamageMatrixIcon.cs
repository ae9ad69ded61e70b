using UnityEngine;
using UnityEngine.UI;

namespace prefabs.battleGuide
{
    // One unit type of a DamageMatrix.
    public class DamageMatrixIcon : MonoBehaviour
    {
        public string unitType;
        public Text factor;
    }
}
