using drataVio.core;
using UnityEngine;
using UnityEngine.UI;

namespace prefabs
{
    // The subpages of a fullscreen window; one is shown at a time, with its title.
    public class FullscreenSubpageNavigation : MonoBehaviour
    {
        public Text title;
        public AFullscreenSubpage[] subpages;

        private AFullscreenSubpage _current;

        public void ShowCurrent()
        {
            if (_current == null)
            {
                _current = subpages[0];
            }
            foreach (AFullscreenSubpage subpage in subpages)
            {
                subpage.SetActive(subpage == _current);
            }
            title.text = _current.GetTitle();
        }
    }
}
