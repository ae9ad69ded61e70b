using battle;
using drataVio.core;
using models;
using UnityEngine;

namespace scene.ui
{
    // One unit model that a camera renders into a texture for the UI, coloured by the side it fights for.
    public class RenderUnit : MonoBehaviour
    {
        public string unitType;
        public GameObject glow;
        public Renderer[] renderers;

        public RenderUnit Enable(bool enabled, bool glow)
        {
            this.SetActive(enabled);
            this.glow.SetActive(glow);
            return this;
        }

        public void Colorize(BattlePartyType partyType)
        {
            Color color = partyType == BattlePartyType.OWN ? VikColor.BLUE : VikColor.RED;
            foreach (Renderer r in renderers)
            {
                r.material.color = color;
            }
        }
    }
}
