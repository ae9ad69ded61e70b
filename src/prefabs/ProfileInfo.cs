/*
 * Three-line text panel: Show writes all three lines and activates the object, while Hide only
 * deactivates it and leaves the last texts in place.
 */
using drataVio.core;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    public class ProfileInfo : MonoBehaviour
    {
        public Text top;
        public Text middle;
        public Text bottom;

        public void Show(string topText, string middleText, string bottomText)
        {
            top.text = topText;
            middle.text = middleText;
            bottom.text = bottomText;

            this.SetActive(true);
        }

        public void Hide()
        {
            this.SetActive(false);
        }
    }
}
