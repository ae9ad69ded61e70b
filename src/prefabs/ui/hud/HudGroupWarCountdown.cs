using drataVio.models;
using UnityEngine;

namespace prefabs.ui.hud
{
    // The group war countdown of the head-up display, shown while the player is in a group.
    public class HudGroupWarCountdown : MonoBehaviour
    {
        public void Refresh()
        {
            gameObject.SetActive(Models.user.hasGroup);
        }
    }
}
