using UnityEngine;

namespace prefabs
{
    // A page of the modal Window.
    public abstract class Page : MonoBehaviour
    {
        public abstract string GetTitle();

        // A page prefab is a root object; its instance sits under the window's content.
        public bool IsInstantiated()
        {
            return transform.parent != null;
        }
    }
}
