/*
 * Palette colours built once as statics. WithAlpha copies a colour's RGB and turns a 0 to 255
 * alpha into the 0 to 1 range that Color uses.
 */
using UnityEngine;

namespace models
{
    // The game palette; _A32 and _A64 are the same colour at alpha 32/255 and 64/255.
    public static class VikColor
    {
        public static readonly Color WHITE = new Color(0.93f, 0.91f, 0.85f);
        /// <summary>
        /// Static fields initialise top to bottom, so each base colour must stay above its alpha
        /// variants; placed below, a variant would copy the still-default all-zero colour.
        /// </summary>
        public static readonly Color WHITE_A64 = WithAlpha(WHITE, 64);
        public static readonly Color TRUE_WHITE = new Color(1f, 1f, 1f);
        public static readonly Color TRUE_WHITE_A32 = WithAlpha(TRUE_WHITE, 32);
        public static readonly Color RED = new Color(0.86f, 0.2f, 0.16f);
        public static readonly Color RED_A32 = WithAlpha(RED, 32);
        public static readonly Color RED_A64 = WithAlpha(RED, 64);
        public static readonly Color GREEN = new Color(0.36f, 0.7f, 0.2f);
        public static readonly Color GREEN_A64 = WithAlpha(GREEN, 64);
        public static readonly Color BLUE = new Color(0.0f, 0.68f, 0.94f);
        public static readonly Color BLUE_A64 = WithAlpha(BLUE, 64);
        public static readonly Color GOLD = new Color(0.95f, 0.75f, 0.2f);

        private static Color WithAlpha(Color color, int alpha)
        {
            // E.g. alpha 64 gives 64/255, about 0.251, and 32 gives about 0.125.
            return new Color(color.r, color.g, color.b, alpha / 255f);
        }
    }
}
