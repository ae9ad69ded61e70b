/*
 * On enable, shows the recon render unit in own colors and the trooper, engineer, support and
 * assault render units in opponent colors.
 */
using battle;
using scene.ui;
using UnityEngine;

namespace prefabs.ui
{
    public class BattleGuideScreenRecon2 : MonoBehaviour
    {
        private void OnEnable()
        {
            var units = UiController.GetRenderUnits();
            units["recon"].Enable(true, false).Colorize(BattlePartyType.OWN);
            units["trooper"].Enable(true, false).Colorize(BattlePartyType.OPPONENT);
            units["engineer"].Enable(true, false).Colorize(BattlePartyType.OPPONENT);
            units["support"].Enable(true, false).Colorize(BattlePartyType.OPPONENT);
            units["assault"].Enable(true, false).Colorize(BattlePartyType.OPPONENT);
        }
    }
}
