using UnityEngine.UI;

namespace drataVio.core.actions
{
    // The button that started an action: it can't be pressed again until the request has ended.
    public class ActionButton
    {
        private readonly Button _button;
        private bool _wasInteractable;

        public ActionButton(Button button)
        {
            _button = button;
        }

        public void Lock()
        {
            _wasInteractable = _button.interactable;
            _button.interactable = false;
        }

        public void Unlock()
        {
            _button.interactable = _wasInteractable;
        }
    }
}
