/*
 * Shows a resource amount as text next to an optional icon.
 */
using UnityEngine;
using UnityEngine.UI;
using models;
using drataVio.core;

namespace prefabs
{
    public class ResourceEntity : MonoBehaviour
    {
        public Text textNum;
        public Image image;

        public void SetValue(int num, bool shortNum = true)
        {
            textNum.text = shortNum ? Utilities.ShortNum(num) : num.ToString("N0");
            // Zero hides the number and dims the icon; a negative amount shows red and a positive
            // one white.
            textNum.SetActive(num != 0);
            textNum.color = num > 0 ? VikColor.WHITE : VikColor.RED;
            if (image)
            {
                image.color = num != 0 ? VikColor.TRUE_WHITE : VikColor.TRUE_WHITE_A32;
            }
        }
    }
}
