/*
 * Wraps an upgrade button with its image and label, exposing whether it is interactable and
 * setting its text and colour.
 */
using drataVio.core;
using models;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class UpgradeButton2 : MonoBehaviour
    {
        public Button button;
        public Image image;
        public Text label;

        public bool interactable
        {
            get { return button.interactable; }
            set { button.interactable = value; }
        }

        public void SetLabel(string labelText)
        {
            // Compares before assigning, so a repeated call writes nothing.
            if (labelText != label.text)
            {
                label.text = labelText;
            }
        }

        public void SetStyle(Style style)
        {
            // DEFAULT is green; any other style, here COINS, is gold.
            Color color = style == Style.DEFAULT ? VikColor.GREEN : VikColor.GOLD;
            if (color != image.color)
            {
                image.color = color;
            }
        }

        public enum Style
        {
            DEFAULT = 0,
            COINS = 1
        }
    }
}
