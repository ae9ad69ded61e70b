using UnityEngine;
using UnityEngine.UI;

namespace prefabs.ui.hud
{
    // The fixed part of the head-up display.
    public class HudSteady : MonoBehaviour
    {
        public Image image;
        public Sprite oldSprite;

        // Puts the default sprite back when a window opens.
        public void SetOldSprite()
        {
            image.sprite = oldSprite;
        }
    }
}
