/*
 * On enable, turns every render unit on in own colors, passing the inspector's withGlow flag as
 * Enable's second argument.
 */
using battle;
using scene.ui;
using UnityEngine;

namespace prefabs.ui
{
    public class BattleGuideScreenSpecops2 : MonoBehaviour
    {
        [SerializeField] private bool withGlow;

        private void OnEnable()
        {
            var units = UiController.GetRenderUnits();
            foreach (var valuePair in units)
                valuePair.Value.Enable(true, withGlow).Colorize(BattlePartyType.OWN);
        }
    }
}
