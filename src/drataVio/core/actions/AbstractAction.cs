using System;

namespace drataVio.core.actions
{
    public abstract class AbstractAction
    {
        // Raised after an action's answer has been handled; the game fires the stored server events then.
        public static event Action OnEndAction;

        protected static void EndAction()
        {
            if (OnEndAction != null)
            {
                OnEndAction();
            }
        }
    }

    // A server request: `new SomeAction(...).Run()` or `.Run(onSuccess)`. The action's public fields are
    // the request's params; its name is the class name in lowerCamelCase.
    public abstract class AbstractAction<T> : RequestAction<T> where T : AResult
    {
        protected AbstractAction(ActionButton button = null) : base(button)
        {
        }

        public void Run()
        {
            Run(null);
        }

        public void Run(Action<T> onSuccess)
        {
            this.onSuccess = onSuccess;
            if (button != null)
            {
                button.Lock();
            }
            App.instance.request.SendSocketRequest(this);
        }
    }
}
