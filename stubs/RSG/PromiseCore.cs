// Replacement of the RSG C-Sharp-Promise library: the settlement shared by Promise and Promise<T>.
using System;
using System.Collections.Generic;

namespace RSG
{
    internal class PromiseCore
    {
        public PromiseState state = PromiseState.Pending;
        public Exception rejection;
        public object value;
        private List<Action> listeners = new List<Action>();

        public void Settle(PromiseState newState, Exception ex, object newValue)
        {
            // Settling a promise a second time throws InvalidOperationException in this stub,
            // while the RSG library throws an exception type of its own for this case.
            if (state != PromiseState.Pending)
            {
                throw new InvalidOperationException("The promise is already " + state);
            }
            state = newState;
            rejection = ex;
            value = newValue;
            var settled = listeners;
            listeners = null;
            foreach (var listener in settled)
            {
                listener();
            }
        }

        // Callbacks run at once when the promise has settled, else when it settles.
        public void Listen(Action onResolved, Action<Exception> onRejected)
        {
            if (state == PromiseState.Pending)
            {
                listeners.Add(() => Listen(onResolved, onRejected));
            }
            else if (state == PromiseState.Resolved)
            {
                onResolved();
            }
            else
            {
                onRejected(rejection);
            }
        }

        // Ends a chain: a rejection, or an exception of a callback, is raised on Promise.UnhandledException.
        public void Done(object sender, Action onResolved, Action<Exception> onRejected)
        {
            Listen(() => Guard(sender, onResolved), ex =>
            {
                if (onRejected == null)
                {
                    Promise.PropagateUnhandledException(sender, ex);
                }
                else
                {
                    Guard(sender, () => onRejected(ex));
                }
            });
        }

        private static void Guard(object sender, Action callback)
        {
            try
            {
                callback();
            }
            catch (Exception ex)
            {
                Promise.PropagateUnhandledException(sender, ex);
            }
        }
    }
}
