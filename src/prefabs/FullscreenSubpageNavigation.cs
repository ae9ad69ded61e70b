using drataVio.core;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    // The subpages of a fullscreen window: the current one is shown, with its title. It is the first until
    // another is chosen.
    public class FullscreenSubpageNavigation : MonoBehaviour
    {
        public Text title;
        public AFullscreenSubpage[] subpages;

        private AFullscreenSubpage _current;

        public void ShowCurrent()
        {
            Show(_current ? _current : subpages[0]);
        }

        public void Show(AFullscreenSubpage current)
        {
            _current = current;
            foreach (AFullscreenSubpage subpage in subpages)
            {
                subpage.SetActive(subpage == current);
            }
            title.text = current.GetTitle();
        }
    }
}
