using drataVio.core;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    // The subpages of a fullscreen window; the first is shown, with its title (nothing switches to another).
    public class FullscreenSubpageNavigation : MonoBehaviour
    {
        public Text title;
        public AFullscreenSubpage[] subpages;

        public void ShowCurrent()
        {
            foreach (AFullscreenSubpage subpage in subpages)
            {
                subpage.SetActive(subpage == subpages[0]);
            }
            title.text = subpages[0].GetTitle();
        }
    }
}
