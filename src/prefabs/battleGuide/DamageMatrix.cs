using drataVio.models;
using models;
using UnityEngine;

namespace prefabs.battleGuide
{
    // Shows how hard a unit hits each unit type: the factor per icon, green when strong and red when weak.
    public class DamageMatrix : MonoBehaviour
    {
        public DamageMatrixIcon[] icons;

        public void ShowWith(Constants.Unit unit)
        {
            foreach (DamageMatrixIcon icon in icons)
            {
                double factor = unit.damage[icon.unitType];
                icon.factor.text = "x" + factor.ToString("0.##");
                icon.factor.color = factor > 1 ? VikColor.GREEN : factor < 1 ? VikColor.RED : VikColor.WHITE;
            }
        }
    }
}
