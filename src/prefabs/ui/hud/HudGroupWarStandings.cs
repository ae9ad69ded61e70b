using drataVio.models;
using UnityEngine;

namespace prefabs.ui.hud
{
    // The group war standings of the head-up display, shown while the player is in a group.
    public class HudGroupWarStandings : MonoBehaviour
    {
        public void Refresh()
        {
            gameObject.SetActive(Models.user.hasGroup);
        }
    }
}
