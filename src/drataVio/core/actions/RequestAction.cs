/*
 * Base for actions whose server answer goes to one of four handlers: success, an error answer, a
 * non-OK HTTP status, or unreadable JSON. Every handler first unlocks the optional button that
 * started the action, so the button is freed whatever the outcome. Only the success path adopts
 * the response, passes its result to the onSuccess callback and ends the action. The error path
 * shows the message in the error dialog, and the two transport paths only log.
 */
using System;
using System.Runtime.Serialization;
using drataVio.core.serverEvent;
using Dialog = prefabs.Dialog;

namespace drataVio.core.actions
{
    // The handling of an action's answer; Request calls the method that fits the answer.
    public abstract class RequestAction<T> : AbstractAction where T : AResult
    {
        protected readonly ActionButton button;
        protected Action<T> onSuccess;

        protected RequestAction(ActionButton button)
        {
            this.button = button;
        }

        public string GetName()
        {
            string name = GetType().Name;
            // Only the first letter is lower-cased, so a subclass named SetDevicePush gives
            // setDevicePush.
            return char.ToLowerInvariant(name[0]) + name.Substring(1);
        }

        public SerializationBinder GetBinder()
        {
            return ServerEventStore.binder;
        }

        public void OnSuccess(Response<T> r)
        {
            Unlock();
            r.Adopt();
            if (onSuccess != null)
            {
                onSuccess(r.result);
            }
            EndAction();
        }

        public void OnError(Response<T> r)
        {
            Unlock();
            Dialog.Error(r.message, null);
        }

        public void OnHttpError(SocketConnection.HttpSocketResponse r)
        {
            Unlock();
            Debug.LogWarning("action " + GetName() + " ended with status " + r.statusCode);
        }

        public void OnJsonError(Exception e)
        {
            Unlock();
            Debug.LogException("answer of action " + GetName() + " is unreadable", e);
        }

        private void Unlock()
        {
            if (button != null)
            {
                button.Unlock();
            }
        }
    }
}
