// Replacement of the RSG C-Sharp-Promise library (1.x shape): a promise of a value. It is not an IPromise.
// Callbacks run synchronously when the promise settles.
using System;

namespace RSG
{
    public class Promise<PromisedT> : IPromise<PromisedT>
    {
        private readonly PromiseCore core = new PromiseCore();

        public static IPromise<PromisedT> Resolved(PromisedT value)
        {
            var promise = new Promise<PromisedT>();
            promise.Resolve(value);
            return promise;
        }

        public static IPromise<PromisedT> Rejected(Exception ex)
        {
            var promise = new Promise<PromisedT>();
            promise.Reject(ex);
            return promise;
        }

        public void Resolve(PromisedT value)
        {
            core.Settle(PromiseState.Resolved, null, value);
        }

        public void Reject(Exception ex)
        {
            core.Settle(PromiseState.Rejected, ex, null);
        }

        // The returned promise resolves with the same value once onResolved has run.
        public IPromise<PromisedT> Then(Action<PromisedT> onResolved)
        {
            var result = new Promise<PromisedT>();
            core.Listen(() =>
            {
                var value = (PromisedT)core.value;
                try
                {
                    onResolved(value);
                }
                catch (Exception ex)
                {
                    result.Reject(ex);
                    return;
                }
                result.Resolve(value);
            }, result.Reject);
            return result;
        }

        public void Done()
        {
            core.Done(this, () => { }, null);
        }

        public void Done(Action<PromisedT> onResolved, Action<Exception> onRejected)
        {
            core.Done(this, () => onResolved((PromisedT)core.value), onRejected);
        }
    }
}
