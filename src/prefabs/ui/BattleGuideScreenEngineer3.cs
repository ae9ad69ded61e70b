/*
 * On enable, turns the trooper render unit off and the engineer render unit on.
 */
using battle;
using scene.ui;
using UnityEngine;

namespace prefabs.ui
{
    public class BattleGuideScreenEngineer3 : MonoBehaviour
    {
        private void OnEnable()
        {
            var units = UiController.GetRenderUnits();
            units["trooper"].Enable(false, false);
            units["engineer"].Enable(true, false);
        }
    }
}
